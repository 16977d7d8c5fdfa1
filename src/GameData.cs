/*
 * Keeps the player's progress, inventory, daily-use state and account values in static fields and
 * copies them to and from PlayerPrefs. Init loads each saved value, and SaveData writes the same
 * keys back. Both run CheckDateSettings, which parses the saved wheel and power-up times and
 * decides whether each was used within the last 24 hours. UpdateWheelTime and UpdatePowerUpTime
 * record new times in memory. Those times are only persisted by the next SaveData, while the
 * power-up type number is written immediately. Gameplay code reads and changes the static fields
 * directly between these calls.
 */
using UnityEngine;
using System;
using System.Globalization;

[HideInInspector]
[Serializable]
public class GameData {

	/// <summary>
	/// Shared instance used to call the load and save methods. Every data field is static, so all
	/// instances read and write the same values.
	/// </summary>
	public static GameData Instance = new GameData();

	/// <summary>
	/// Each value is loaded only when its key exists, so on a first run the field initialisers
	/// below stay as the defaults. Call this before gameplay reads the statics.
	/// </summary>
	public void Init() {
	
		if(PlayerPrefs.HasKey("TotalScore")) {
			TOTAL_SCORE = PlayerPrefs.GetInt("TotalScore");
		}
		if(PlayerPrefs.HasKey("BadgeRank")) {
			Badges_Rank = PlayerPrefs.GetInt("BadgeRank");
		}
		if(PlayerPrefs.HasKey("TotalCoins")) {
			TOTAL_COINS = PlayerPrefs.GetInt("TotalCoins");
		}
		if(PlayerPrefs.HasKey("Multiplier")) {
			CURR_MULTIPLIER = PlayerPrefs.GetFloat("Multiplier");
		}
		if(PlayerPrefs.HasKey("ANIMATIONPLAYED")) {
			ANIMATION_PLAYED = PlayerPrefs.GetInt("ANIMATIONPLAYED");
		}
		if(PlayerPrefs.HasKey("BoostBiggerBlast")) {
			BOOST_BIGGER_BLAST_COUNT = PlayerPrefs.GetInt("BoostBiggerBlast");
		}
		if(PlayerPrefs.HasKey("BoostFreezeTime")) {
			BOOST_FREEZE_TIME_COUNT = PlayerPrefs.GetInt("BoostFreezeTime");
		}
		if(PlayerPrefs.HasKey("BoostMultiplier")) {
			BOOST_MULTIPLIER_COUNT = PlayerPrefs.GetInt("BoostMultiplier");
		}
		if(PlayerPrefs.HasKey("BoostBomb")) {
			BOOST_BOMB_COUNT = PlayerPrefs.GetInt("BoostBomb");
		}
		if(PlayerPrefs.HasKey("BoostIllegalSwipe")) {
			BOOST_ILLEGALSWIPE_COUNT = PlayerPrefs.GetInt("BoostIllegalSwipe");
		}
		if(PlayerPrefs.HasKey("PowerUpBiggerBlast")) {
			POWERUP_BIGGER_BLAST_COUNT = PlayerPrefs.GetInt("PowerUpBiggerBlast");
		}
		if(PlayerPrefs.HasKey("FirstAnimationPlayed")) {
			FirstAnimationPlayed = PlayerPrefs.GetInt("FirstAnimationPlayed");
		}
		if(PlayerPrefs.HasKey("LEVELCLEARED")) {
			SendLog.LogError("Setting index", null);
			LEVEL_CLEARED = PlayerPrefs.GetInt("LEVELCLEARED");
		}
		if(PlayerPrefs.HasKey("PowerUpFreezeTime")) {
			POWERUP_FREEZE_TIME_COUNT = PlayerPrefs.GetInt("PowerUpFreezeTime");
		}
		if(PlayerPrefs.HasKey("PowerUpMultiplier")) {
			POWERUP_MULTIPLIER_COUNT = PlayerPrefs.GetInt("PowerUpMultiplier");
		}		
		if(PlayerPrefs.HasKey("HighScore")) {
			HIGH_SCORE = PlayerPrefs.GetInt("HighScore");
		}
		if(PlayerPrefs.HasKey("ShowAlert")) {
			SHOW_ALERT = PlayerPrefs.GetInt("ShowAlert");
		}		
		if(PlayerPrefs.HasKey("GameFailedAlert")) {
			GAME_FAILED_ALERT = PlayerPrefs.GetInt("GameFailedAlert");
		}	
		if(PlayerPrefs.HasKey("TutorialDone")) {
			TUTORIAL_DONE = PlayerPrefs.GetInt("TutorialDone");
		}
		if(PlayerPrefs.HasKey("PlayFirstTyme")) {
			PLAY_FIRST_TYME = PlayerPrefs.GetInt("PlayFirstTyme");
		}
		// When the key exists, it is reset to 0 on every Init rather than read into a field.
		if(PlayerPrefs.HasKey("HasPlayedEarlierToday")) {
			PlayerPrefs.SetInt("HasPlayedEarlierToday", 0);
		}
		
		// Runs first because it decides HAS_USED_THE_POWERUP from the saved time, and only then is
		// the saved type restored. Values 1, 2 and 3 map to the types below, and any other value
		// leaves CURRENT_POWERUP as it was.
		CheckDateSettings();
		if(HAS_USED_THE_POWERUP) {
			int value = PlayerPrefs.GetInt("CurrentPowerUp");
			if(value==1)
				CURRENT_POWERUP = PowerUpType.TYPE.BIGGER_BLAST;
			if(value==2)
				CURRENT_POWERUP = PowerUpType.TYPE.FREEZE_TIME;
			if(value==3)
				CURRENT_POWERUP = PowerUpType.TYPE.MULTIPLIER;
		}
		if(PlayerPrefs.HasKey("fb_name")) {
			fb_name = PlayerPrefs.GetString("fb_name");
		}
		if(PlayerPrefs.HasKey("fb_email")) {
			fb_email = PlayerPrefs.GetString("fb_email");
		}
		if(PlayerPrefs.HasKey("hospital_id")) {
			hospital_id = PlayerPrefs.GetInt("hospital_id");
		}
		if(PlayerPrefs.HasKey("hospital_name")) {
			hospital_name = PlayerPrefs.GetString("hospital_name");
		}
		if(PlayerPrefs.HasKey("hospital_state")) {
			hospital_state = PlayerPrefs.GetString("hospital_state");
		}
		if(PlayerPrefs.HasKey("accessToken")) {
			accessToken = PlayerPrefs.GetString("accessToken");
		}
		if(PlayerPrefs.HasKey("pushStatus")) {
			pushStatus = PlayerPrefs.GetInt("pushStatus");
		}
		if(PlayerPrefs.HasKey("new_reg")) {
			 new_reg = PlayerPrefs.GetInt("new_reg");
		}
	}
	
	/// <summary>
	/// Writes every field that Init reads, under the same keys, plus the two time strings that
	/// CheckDateSettings reads. It then saves the audio settings and reruns the date check against
	/// the times just written. GAME_SCORE, GAME_COINS, GAID and the CurrentLevel values are not
	/// written, so they do not survive a restart.
	/// </summary>
	public void SaveData() {
		PlayerPrefs.SetInt("TotalScore", TOTAL_SCORE);
		PlayerPrefs.SetInt("ANIMATIONPLAYED", ANIMATION_PLAYED);
		PlayerPrefs.SetInt("BadgeRank", Badges_Rank);
		PlayerPrefs.SetInt("TotalCoins", TOTAL_COINS);
		PlayerPrefs.SetInt("BoostBiggerBlast", BOOST_BIGGER_BLAST_COUNT);
		PlayerPrefs.SetInt("BoostFreezeTime", BOOST_FREEZE_TIME_COUNT);
		PlayerPrefs.SetInt("BoostMultiplier", BOOST_MULTIPLIER_COUNT);
		PlayerPrefs.SetInt("BoostBomb", BOOST_BOMB_COUNT);
		PlayerPrefs.SetInt("LEVELCLEARED", LEVEL_CLEARED);		
		PlayerPrefs.SetInt("BoostIllegalSwipe", BOOST_ILLEGALSWIPE_COUNT);
		PlayerPrefs.SetInt("PowerUpBiggerBlast", POWERUP_BIGGER_BLAST_COUNT);
		PlayerPrefs.SetInt("FirstAnimationPlayed", FirstAnimationPlayed);
		PlayerPrefs.SetInt("PowerUpFreezeTime", POWERUP_FREEZE_TIME_COUNT);
		PlayerPrefs.SetInt("PowerUpMultiplier", POWERUP_MULTIPLIER_COUNT);
		PlayerPrefs.SetInt("HighScore", HIGH_SCORE);
		PlayerPrefs.SetInt("ShowAlert", SHOW_ALERT);
		PlayerPrefs.SetInt("GameFailedAlert", GAME_FAILED_ALERT);
		PlayerPrefs.SetInt("TutorialDone",TUTORIAL_DONE);
		PlayerPrefs.SetInt("PlayFirstTyme",PLAY_FIRST_TYME);
		
		PlayerPrefs.SetFloat("Multiplier", CURR_MULTIPLIER);
		
		// An empty string is written while no time has been set, and CheckDateSettings skips an
		// empty value, leaving its flag unchanged.
		PlayerPrefs.SetString("PreviousWheelPlayedTime", WHEEL_TURN_TIME);
		PlayerPrefs.SetString("PreviousPowerupUsedTime", POWERUP_USED_TIME);
		
		PlayerPrefs.SetString("fb_name", fb_name);
		PlayerPrefs.SetString("fb_email", fb_email);
		PlayerPrefs.SetString("accessToken", accessToken);
		PlayerPrefs.SetInt("hospital_id", hospital_id);
		PlayerPrefs.SetString("hospital_name", hospital_name);
		PlayerPrefs.SetString("hospital_state", hospital_state);
		PlayerPrefs.SetInt("pushStatus", pushStatus);
		PlayerPrefs.SetInt("new_reg", new_reg);
		
		SaveAudioData();
		CheckDateSettings();
	}
	
	/// <summary>
	/// Keeps the larger score, and a tie leaves HIGH_SCORE as it is. Example: GAME_SCORE 1200
	/// against HIGH_SCORE 900 gives 1200. The new value is only persisted by a later SaveData.
	/// </summary>
	public void CheckHighScore() {
		HIGH_SCORE = (GAME_SCORE > HIGH_SCORE)? GAME_SCORE : HIGH_SCORE;
	}
	
	public void CalculateCoins() {
		
	}
	
	/// <summary>
	/// Sets every boost and power-up count to 5 and saves at once, overwriting any stored counts.
	/// </summary>
	public void ProvideTestData() {
		BOOST_BIGGER_BLAST_COUNT = 5;
		BOOST_FREEZE_TIME_COUNT = 5;
		BOOST_ILLEGALSWIPE_COUNT = 5;
		BOOST_MULTIPLIER_COUNT = 5;
		BOOST_BOMB_COUNT = 5;
		POWERUP_BIGGER_BLAST_COUNT = 5;
		POWERUP_FREEZE_TIME_COUNT = 5;
		POWERUP_MULTIPLIER_COUNT = 5;
		Instance.SaveData();
	}
	
	/// <summary>
	/// Stores the current local time as an invariant-culture string so CheckDateSettings can parse
	/// it back, and marks the wheel as used. The string reaches PlayerPrefs only through SaveData.
	/// </summary>
	public void UpdateWheelTime() {
		WHEEL_TURN_TIME = System.DateTime.Now.ToString(CultureInfo.InvariantCulture);
		SendLog.LogWarning(GameData.WHEEL_TURN_TIME, null);
		HAS_TURNED_THE_WHEEL = true;
	}
	
	/// <summary>
	/// Works like UpdateWheelTime, except that the type number goes to PlayerPrefs immediately;
	/// Init maps 1, 2 and 3 back to a PowerUpType.
	/// </summary>
	public void UpdatePowerUpTime(int TypeNumber) {
		POWERUP_USED_TIME  = System.DateTime.Now.ToString(CultureInfo.InvariantCulture);
		
		PlayerPrefs.SetInt("CurrentPowerUp", TypeNumber);
		HAS_USED_THE_POWERUP = true;
	}
	
	/// <summary>
	/// Decides from the times saved in PlayerPrefs whether the wheel and the power-up were used
	/// within the last day, and refreshes the in-memory time strings from them.
	/// </summary>
	private void CheckDateSettings() {
		System.DateTime CurrentTime 	= System.DateTime.Now;
		
		// With no saved wheel time, the method returns here before the power-up check, so
		// HAS_USED_THE_POWERUP keeps its current value.
		if(!PlayerPrefs.HasKey("PreviousWheelPlayedTime")) {
			HAS_TURNED_THE_WHEEL = false;
			return;
		}
		
		// A key holding an empty string skips this block and leaves HAS_TURNED_THE_WHEEL
		// unchanged.
		if(PlayerPrefs.GetString("PreviousWheelPlayedTime") != string.Empty) {
			SendLog.LogWarning(PlayerPrefs.GetString("PreviousWheelPlayedTime"), null);
			string LastPlayedTime = PlayerPrefs.GetString("PreviousWheelPlayedTime");
			// Times are kept in the invariant culture's format, so a change of the device's region
			// does not stop them parsing; a value that will not parse throws here.
			System.DateTime LastTime = Convert.ToDateTime(LastPlayedTime, CultureInfo.InvariantCulture);
			// Reformatting the parsed time keeps WHEEL_TURN_TIME in the invariant form that the
			// next SaveData writes.
			WHEEL_TURN_TIME = LastTime.ToString(CultureInfo.InvariantCulture);
			
			System.DateTime BackTime 		= LastTime.AddDays(1.0f);
			// ExpectedWaitTime is always exactly one day, so the test is whether more than 24
			// hours have passed. Example: used at 10:00, then checked at 09:59 the next day gives
			// 23 h 59 min, so it still counts as used; at 10:01 it is free again. Exactly 24 h
			// still counts as used because the comparison is strict.
			TimeSpan ExpectedWaitTime 	= BackTime - LastTime;
			TimeSpan ActualWaitTime 		= CurrentTime - LastTime;
			
			if(ActualWaitTime>ExpectedWaitTime) {
				///ANother Day Activitied
				HAS_TURNED_THE_WHEEL = false;
			}
			else {
				HAS_TURNED_THE_WHEEL = true;
			}
		}
		
		// Applies the same rules as the wheel check to the power-up time, and a missing key clears
		// the flag.
		if(!PlayerPrefs.HasKey("PreviousPowerupUsedTime")) {
			HAS_USED_THE_POWERUP = false;
			return;
		}
		if(PlayerPrefs.GetString("PreviousPowerupUsedTime") != string.Empty) {
			string LastUsedTime = PlayerPrefs.GetString("PreviousPowerupUsedTime");
			System.DateTime LastTime = Convert.ToDateTime(LastUsedTime, CultureInfo.InvariantCulture);
			System.DateTime BackTime 		= LastTime.AddDays(1.0f);
			POWERUP_USED_TIME = LastTime.ToString(CultureInfo.InvariantCulture);
			TimeSpan ExpectedWaitTime 	= BackTime - LastTime;
			TimeSpan ActualWaitTime 		= CurrentTime - LastTime;
			
			if(ActualWaitTime>ExpectedWaitTime) {
				///ANother Day Activitied
				HAS_USED_THE_POWERUP = false;
			}
			else {
				HAS_USED_THE_POWERUP = true;
			}
		}		
	}
	
	/// <summary>
	/// AudioHandler.Instance must exist when this runs, and that includes every call to SaveData.
	/// </summary>
	public void SaveAudioData() {
		PlayerPrefs.SetFloat("MusicVolume", AudioHandler.Instance.BackVolume); 
		PlayerPrefs.SetFloat("FXVolume", AudioHandler.Instance.FX_Volume);		
	}
	
	/// <summary>
	/// The defaults below hold until Init replaces the values that have been saved.
	/// </summary>
	public static PowerUpType.TYPE CURRENT_POWERUP;
	public static GameType.TYPE CurrentGameType;	
	public static int TOTAL_SCORE = 0;
	/// <summary>
	/// Per-game values that are neither saved nor loaded here, unlike TOTAL_SCORE and TOTAL_COINS.
	/// </summary>
	public static int GAME_SCORE = 0;
	public static int PLAY_FIRST_TYME = 0; 
	public static int TOTAL_COINS = 0;
	public static int GAME_COINS = 0;
	public static int Badges_Rank = 0;
	public static float CURR_MULTIPLIER = (float)0.034;
	/// <summary>
	/// Set by UpdateWheelTime and UpdatePowerUpTime, and recomputed from the saved times by
	/// CheckDateSettings.
	/// </summary>
	public static bool HAS_TURNED_THE_WHEEL = false;
	public static string WHEEL_TURN_TIME = string.Empty;
	public static string POWERUP_USED_TIME = string.Empty;
	public static bool CALL_FROM_SERVER = false;
	public static bool IS_DEBUGGING_BUILD = true;
	public static int ANIMATION_PLAYED = 0;
	
	public static bool HAS_USED_THE_POWERUP = false;	
	
	// Boost lives
	public static bool BOOST_EQUIPPED = false;
	public static int BOOST_BIGGER_BLAST_COUNT = 0;
	public static int BOOST_FREEZE_TIME_COUNT = 0;
	public static int BOOST_MULTIPLIER_COUNT = 0;
	public static int BOOST_BOMB_COUNT = 0;
	
	// PowerUp lives
	public static int POWERUP_BIGGER_BLAST_COUNT = 0;
	public static int LEVEL_CLEARED = 0; 
	/// <summary>
	/// Level settings with fixed starting values; nothing in this class loads or saves them.
	/// </summary>
	public static int CurrentLevelTargetScore	 = 1000;
	public static int CurrentLevelMovesCount	 = 50;
	public static int CurrentPlayingLevel	 = 1;
	public static int CurrentGameTimeLimit		 = 60;
	public static bool LevelMapOpened			 = false;
	public static int FirstAnimationPlayed = 0;
	public static int POWERUP_FREEZE_TIME_COUNT = 0;
	public static int POWERUP_MULTIPLIER_COUNT = 0;
	
	public static int BOOST_ILLEGALSWIPE_COUNT = 0;
	
	public static int HIGH_SCORE = 0;
	public static int SHOW_ALERT = 0;
	public static int GAME_FAILED_ALERT = 0;
	public static int TUTORIAL_DONE = 0;

	/// <summary>
	/// GAID is neither loaded nor saved here, while the fields from fb_name to new_reg are
	/// persisted using their own names as keys.
	/// </summary>
	public static string GAID = string.Empty;
	public static string fb_name = string.Empty;
	public static string fb_email = string.Empty;
	public static int hospital_id = 0;
	public static string hospital_name = string.Empty;
	public static string hospital_state = string.Empty;
	public static string accessToken = null;
	public static int pushStatus = 0;
	public static int new_reg = 0;
}
