/*
 * Stores the day the daily bonus was last handled as a UTC date string. It decides when a new
 * bonus is due and picks that bonus's type at random.
 */
using System;
using System.Globalization;
using UnityEngine;

public class DailyDate : MonoBehaviour
{
    DateTime GetLastPlayedDate()
    {
        return DateTime.ParseExact(PlayerPrefs.GetString("lastDailyBonusDate"), "M/dd/yyyy", CultureInfo.InvariantCulture);
    }

    int DaysSinceLastPlayed()
    {
        var today = DateTime.UtcNow;
        // Formatting and parsing with the same pattern drops the time of day, so only calendar
        // days count. For example, 23:59 on one day and 00:01 the next differ by 1.
        today = DateTime.ParseExact(today.ToString("M/dd/yyyy", CultureInfo.InvariantCulture), "M/dd/yyyy", CultureInfo.InvariantCulture);

        return (today - GetLastPlayedDate()).Days;
    }

    public void SetDate()
    {
        PlayerPrefs.SetString("lastDailyBonusDate", DateTime.UtcNow.ToString("M/dd/yyyy", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// 每日红包
    /// </summary>
    public bool CheckRangeOfDates()
    {
        if (!PlayerPrefs.HasKey("lastDailyBonusDate") ||  DaysSinceLastPlayed() > 0)
        {
            SetDate();
            // Integer Random.Range excludes its upper bound, so the index is 0 or 1.
            PlayerPrefs.SetInt("BonusIndex", UnityEngine.Random.Range(0, 2));
            return true;
        }
        return false;
    }
}
