using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

public class Countdown : MonoBehaviour {

    public Text timer;

    /// <summary>
    /// Captured when the component is created; the offer end is based on it.
    /// </summary>
    private DateTime startTime = DateTime.UtcNow;
    private DateTime endTime = DateTime.UtcNow;

    private void Update()
    {
        // The timer only updates once at least one game has been played.
        if (DontDestroyOnloadObject.GameCount > 0)
        {
            Counter();
        }
    }

    void Counter()
    {
        TimeSpan time = TimeRemaining();
        int days = time.Days;
        int hours = time.Hours;
        int minutes = time.Minutes;
        // For example, 1 day 5 hours 7 minutes shows as "1d 05h 07m".
        string countdown = string.Format("{0}d {1:00}h {2:00}m", days, hours, minutes);
        timer.text = countdown;
    }

    TimeSpan TimeRemaining()
    {
        if (DontDestroyOnloadObject.GameCount > 0)
        {
            // The saved end time keeps the offer deadline across restarts. Save and parse both use
            // the invariant culture, so a change of device language or region reads it the same.
            if (PlayerPrefs.HasKey("starterPackEndTime"))
            {
                endTime = DateTime.Parse(PlayerPrefs.GetString("starterPackEndTime"), CultureInfo.InvariantCulture);
            }
            else
            {
                // On first use the offer ends two days after startTime.
                endTime = startTime.AddDays(2);
                PlayerPrefs.SetString("starterPackEndTime", endTime.ToString(CultureInfo.InvariantCulture));
            }
        }
        return endTime - DateTime.UtcNow;
    }

    public bool CheckZeroTime()
    {
        var remaining = TimeRemaining();
        // Zero or negative remaining time counts as expired. With no games played, endTime keeps
        // its creation value, so this reports expired.
        if (remaining.CompareTo(TimeSpan.Zero) <= 0)
            return true;
        return false;
    }
}
