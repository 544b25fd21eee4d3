/*
 * Holds the current score, shows it in scoreText and keeps the last, all-time best and 24-hour
 * best scores in PlayerPrefs. Setting Score refreshes the text and calls ShowHongBao each time the
 * score reaches another 100 points.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

public class ScoreManager : MonoBehaviour {
	public const string PrefsBestScore = "best_score";
	public const string PrefsLastScore = "LastScore";

	public const string PrefsBestScore24 = "BestScore24";
	public const string PrefsBestScore24Date = "BestScore24Date";

    private static readonly LeaderboardId LEADERBOARD_ID = LeaderboardId.NewCommonId("YOUR_LEADERBOARD_ID");

	public Text scoreText;
	private int score;

	public int times=0;
	public int Score {
		get {
			return score;
		}
		set {
			score = value;
			Refresh();
		}
	}
	public int LastScore {
		get {
			return PlayerPrefs.GetInt(PrefsLastScore, 0);
		}
		set {
			PlayerPrefs.SetInt(PrefsLastScore, value);
		}
	}

	/// <summary>
	/// Saves the current score as the last score and returns true only when it strictly beats the
	/// stored best; a tie leaves the best unchanged and returns false.
	/// </summary>
	public bool StoreBestAndLastScore() {
		LastScore = score;
		if(score > PlayerPrefs.GetInt(PrefsBestScore, 0)) {
			PlayerPrefs.SetInt(PrefsBestScore, score);
			return true;
		}
		return false;
	}

	public void StoreBestScore24() {
		int best24Score = 0;

		DateTime now = DateTime.Now;
		DateTime twentyFourHoursAgo = now.AddHours(-24);

		// With no stored date the default is 48 hours ago, so the old 24-hour best counts as zero;
		// the date moves only when a new record is written, so the window runs from the last
		// record.
		DateTime best24Date = DateTime.Parse(PlayerPrefs.GetString(PrefsBestScore24Date, now.AddHours(-48).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		if(best24Date >= twentyFourHoursAgo) {
			best24Score = PlayerPrefs.GetInt(PrefsBestScore24, 0);
		}

		if(score > best24Score) {
			PlayerPrefs.SetInt(PrefsBestScore24, score);
			PlayerPrefs.SetString(PrefsBestScore24Date, now.ToString(CultureInfo.InvariantCulture));
		}
	}

	public int GetBestScore24() {
		// Falls back to the all-time best when no 24-hour best has ever been stored; one stored more
		// than 24 hours ago has expired and counts as zero, as in StoreBestScore24.
		if(PlayerPrefs.HasKey(PrefsBestScore24Date) && DateTime.Parse(PlayerPrefs.GetString(PrefsBestScore24Date), CultureInfo.InvariantCulture) < DateTime.Now.AddHours(-24)) {
			return 0;
		}
		return PlayerPrefs.GetInt(PrefsBestScore24, GetBestScore());
	}

	public int GetBestScore() {
		return PlayerPrefs.GetInt(PrefsBestScore, 0);
	}
	private void Refresh() {
		scoreText.text = score.ToString();
		int TimesShowRed = PlayerPrefs.GetInt("Times",0);
        // The Times key counts hundreds already rewarded: with Times 2 and score 305, diff is 105,
        // so Times becomes 3. One call advances it by one at most.
        int diff = score - 100 * TimesShowRed;
        if(diff >=100){
            PlayerPrefs.SetInt("Times",++TimesShowRed);
			ShowHongBao ();
        }
	}

    private void Update()
    {
        
    }

	 void ShowHongBao(){
		
		// When this setting is off, Times still advances in Refresh, but no canvas is created and
		// no counter changes.
		if(BuildSetting.Instance.showRedGift){

				Instantiate(Resources.Load<GameObject>("WangZuanBan/RedPacketCanvas"));
                int completeRedPacketCount = GlobalVariableInfor.GetCompleteRedPacketCount();
                PlayerPrefs.SetInt(GlobalVariableInfor.CompleteRedPacketCount, ++completeRedPacketCount);
                int completeNumber = GlobalVariableInfor.GetCompleteNumber();
                PlayerPrefs.SetInt(GlobalVariableInfor.CompleteNumberKey, ++completeNumber);
		        
		}
	}
}
