/*
 * Sends the game's requests to its server and applies the replies to the game's shared state. Each
 * coroutine builds a WWWForm from the static GameData fields, posts it to one of the action URLs
 * that Awake builds from baseurl, waits on the WWW, and parses the JSON reply with MiniJSON. Awake
 * must run first, because it fills the URL fields and the static Store, GameUI and Login_FB
 * references that the coroutines and DeactivateLoader use. Login replies are copied back into
 * GameData and saved, leaderboard and hospital replies fill static lists, and failures end in a
 * Store popup. Where a call acts on an error reply whose flag is "0", it calls forced_logout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;
using System.Globalization;

/// <summary>
/// Every member except after_Login and Awake is static, so one awake instance supplies the
/// component references that all the coroutines share. Callers start the coroutines themselves, on
/// any MonoBehaviour.
/// </summary>
public class api_general : MonoBehaviour {

	/// <summary>
	/// Read once when the type is first used. The GAME_SERVER_URL environment variable overrides
	/// the default. Every action URL is this value plus "index.php?action=...", so the value has to
	/// end with a slash.
	/// </summary>
	static string baseurl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://game-api.example/app/app_api/";

	/// <summary>
	/// These stay empty until Awake runs, so no request coroutine here should start before then.
	/// </summary>
	static string login_url = string.Empty;
	static string updatePoints_url = string.Empty;
	static string updatecoins_url = string.Empty;
	static string updatePowerUp_url = string.Empty;
	static string devicetoken_url = string.Empty;
	static string fetch_hospital_url = string.Empty;
	static string leaderboard_url = string.Empty;
	static string changeHospital_url = string.Empty;
	static string changepush_url = string.Empty;
	static string logout_url = string.Empty;
	static string update_power_url = string.Empty;
	static string update_popup_url =string.Empty;

	//for sorting by states 
	[HideInInspector]
	public static Dictionary<string,string> HospitalIDInfo = new Dictionary<string,string>();
	public static Dictionary<string,string> StateNameInfo = new Dictionary<string,string>();

	//for list of hospitals
	public static List<hospital> hospital_list;

	//for list of users leaderboard
	public static List<leaderboard_class> user_leaderboard;

	//for list of hospital leaderboard
	public static List<leaderboard_class> hospital_leaderboard;

	/// <summary>
	/// All three are taken from components on this script's own GameObject in Awake. If a second
	/// instance runs Awake, it replaces them. update_popup_check also looks Refrence up again on
	/// the object named "UI".
	/// </summary>
	static Store Refrence;
	static GameUI refrenceScript;
	static Login_FB lfb;

	/// <summary>
	/// Builds the endpoint URLs, caches the sibling components, and creates fresh empty leaderboard
	/// and hospital lists. This is the only place those lists are emptied.
	/// </summary>
	void Awake()
	{
		lfb = GetComponent<Login_FB>();

		//login 
		login_url = baseurl + "index.php?action=fb_login";
		
		//update points
		updatePoints_url=baseurl+"index.php?action=update_points";
		
		//update coins
		updatecoins_url=baseurl+"index.php?action=update_coins";
		
		//update powerup
		updatePowerUp_url = baseurl+"index.php?action=update_power_up";
		
		//device token login
		devicetoken_url = baseurl+"index.php?action=device_token_login";
		
		//fetch hospital
		fetch_hospital_url = baseurl+"index.php?action=fetch_hospitals";
		
		//leaderboard
		leaderboard_url = baseurl+"index.php?action=leaderboard";
		
		//change_hospital
		changeHospital_url = baseurl+"index.php?action=change_hospital";
		
		//change_push_status
		changepush_url = baseurl+"index.php?action=change_push_status";
		
		//logout
		logout_url = baseurl+"index.php?action=logout";

		//update_powers
		update_power_url = baseurl+"index.php?action=update_powers";
		
		//update_popup
		update_popup_url = baseurl+"index.php?action=update_popup";

		// Store provides popup_call, which every failure path here uses to show a message.
		Refrence = GetComponent<Store>();

		//assign hospital list
		hospital_list = new List<hospital>();

		//for user board list
		user_leaderboard = new List<leaderboard_class>();
		
		//for hospital board list
		hospital_leaderboard = new List<leaderboard_class>();

		// assigns the refrenced script
		refrenceScript = GetComponent<GameUI> ();


	}

	//call login function
	public static IEnumerator fb_LoginWait()
	{

		// Sends the whole local progress (level, coins, score, power-up and boost counts, last
		// power-up use) with the Facebook identity. The reply then overwrites those same GameData
		// fields.
		WWWForm form = new WWWForm();
		form.AddField ("fb_access_token" , FB.AccessToken);
		form.AddField ("level" , GameData.LEVEL_CLEARED.ToString());
		form.AddField ("fb_id", FB.UserId);
		form.AddField ("fb_name", GameData.fb_name);
		form.AddField ("fb_email", GameData.fb_email);
		form.AddField ("device_id", GameData.GAID); 
		form.AddField ("device_type", "0");

		// When no push token has arrived yet (null or empty), the device's unique identifier goes
		// in the device_token field instead.
		if( PushNotificationsListner.HEX_TOKEN == null ||   PushNotificationsListner.HEX_TOKEN== string.Empty )
		{
			form.AddField ("device_token", SystemInfo.deviceUniqueIdentifier);
		}
		else
		{
			form.AddField ("device_token", PushNotificationsListner.HEX_TOKEN);

		}

		form.AddField ("hospital_id", GameData.hospital_id);
		form.AddField ("coins", GameData.TOTAL_COINS);
		form.AddField ("points", GameData.TOTAL_SCORE);
		form.AddField ("power_up_bigger_blast", GameData.POWERUP_BIGGER_BLAST_COUNT);
		form.AddField ("power_up_freeze_time", GameData.POWERUP_FREEZE_TIME_COUNT);
		form.AddField ("power_up_multiplier", GameData.POWERUP_MULTIPLIER_COUNT);
		form.AddField ("boost_bigger_blast", GameData.BOOST_BIGGER_BLAST_COUNT);
		form.AddField ("boost_freeze_time", GameData.BOOST_FREEZE_TIME_COUNT);
		form.AddField ("boost_bomb", GameData.BOOST_BOMB_COUNT);
		form.AddField ("boost_multiplier", GameData.BOOST_MULTIPLIER_COUNT);
		form.AddField ("boost_illegal_swipe", GameData.BOOST_ILLEGALSWIPE_COUNT);

		// An empty POWERUP_USED_TIME is sent as an empty string. Any other value is reshaped by
		// ConvertDate.
		form.AddField ("power_up_time", ConvertDate(GameData.POWERUP_USED_TIME));

		// Only the three known power-up types map to a name. Any other CURRENT_POWERUP sends an
		// empty power_up_name.
		if (GameData.CURRENT_POWERUP == PowerUpType.TYPE.BIGGER_BLAST)
		{
				form.AddField ("power_up_name", "power_up_bigger_blast");
		}
		else if (GameData.CURRENT_POWERUP == PowerUpType.TYPE.FREEZE_TIME)
		{
				form.AddField ("power_up_name", "power_up_freeze_time");
		}
		else if (GameData.CURRENT_POWERUP == PowerUpType.TYPE.MULTIPLIER)
		{
				form.AddField ("power_up_name", "power_up_multiplier");
		}
		else
		{
				form.AddField ("power_up_name","");
		}


		// The same fixed app_version string goes out with update_popup_check and
		// device_Token_LoginWait.
		form.AddField ("app_version", "102");
		// TOTAL_SCORE is sent twice, once as points and once as high_score.
		form.AddField ("high_score" , GameData.TOTAL_SCORE);
		
		WWW w = new WWW(login_url,form);
		
		yield return w;

		// Local data is saved before the reply is examined, so it persists even when the request
		// fails.
		GameData.Instance.SaveData ();

		SendLog.Log ("text = " + w.error);
		
		
		if(w.error == null)
		{
			// login_data is null when the body is not a JSON object. The "data" check below is a
			// plain substring test on the raw text, not a key lookup.
			IDictionary login_data = Json.Deserialize(w.text) as IDictionary;
			SendLog.Log ("user_id" + login_data.ToString ());
			// A reply without "data" counts as a failed login: Facebook is logged out, the loader
			// is hidden, and the user is asked to log in again.
			if(!w.text.Contains("data"))
			{
                SendLog.Log("error");
				FB.Logout();
				DeactivateLoader();
				Refrence.popup_call("Some Problem Occurred. Please Login Again", true, false, "popup_created");
				yield break;
			}
			
			// Every value below is read with ToString, so a key whose JSON value is null makes
			// that call throw and stops the coroutine.
			IDictionary fb_data = (IDictionary)login_data["data"];
			
			string user_id = fb_data["user_id"].ToString();
			
			GameData.accessToken = fb_data["access_token"].ToString();
			
			int pushStatus;
			// TryParse leaves 0 when the value is not a whole number. For example, "abc" makes
			// pushStatus 0. The same applies to every parsed field below.
			int.TryParse(fb_data["push_status"].ToString(),out pushStatus);
			GameData.pushStatus=pushStatus;
			
			int levelCleared;
			int.TryParse(fb_data["level"].ToString(),out levelCleared);
			GameData.LEVEL_CLEARED=levelCleared;
			
			// Marks the local data as coming from the server before it is saved on the next line.
			GameData.CALL_FROM_SERVER = true;
			
			GameData.Instance.SaveData();
			
			int highScore;
			int.TryParse(fb_data["high_score"].ToString(),out highScore);
			// Badges are ranked from high_score here, before points overwrites TOTAL_SCORE below.
			// With high_score 120000 and points 90000, the rank is 3 but TOTAL_SCORE ends at
			// 90000.
			GameData.TOTAL_SCORE=highScore;
			SetBadges();

			int newReg;
			int.TryParse(fb_data["new_reg"].ToString(),out newReg);
			GameData.new_reg=newReg;
			
			// id 2
			int coins;
			int.TryParse(fb_data["coins"].ToString(),out coins);
			GameData.TOTAL_COINS=coins;
			
			// id 3
			int points;
			int.TryParse(fb_data["points"].ToString(),out points);
			GameData.TOTAL_SCORE=points;
			
			//id 4
			int boostBiggerBlast;
			int.TryParse(fb_data["boost_bigger_blast"].ToString(),out boostBiggerBlast);
			GameData.BOOST_BIGGER_BLAST_COUNT=boostBiggerBlast;
			
			//id 5
			int boostFreezeTime;
			int.TryParse(fb_data["boost_freeze_time"].ToString(),out boostFreezeTime);
			GameData.BOOST_FREEZE_TIME_COUNT=boostFreezeTime;
			
			//id 6
			int boostBomb;
			int.TryParse(fb_data["boost_bomb"].ToString(),out boostBomb);
			GameData.BOOST_BOMB_COUNT=boostBomb;
			
			//id 7
			int boostMultiplier;
			int.TryParse(fb_data["boost_multiplier"].ToString(),out boostMultiplier);
			GameData.BOOST_MULTIPLIER_COUNT=boostMultiplier;
			
			//id 8
			int boostIllegalSwipe;
			int.TryParse(fb_data["boost_illegal_swipe"].ToString(),out boostIllegalSwipe);
			GameData.BOOST_ILLEGALSWIPE_COUNT=boostIllegalSwipe;

			//id 10
			int powerUpBiggerBlast;
			int.TryParse(fb_data["power_up_bigger_blast"].ToString(),out powerUpBiggerBlast);
			GameData.POWERUP_BIGGER_BLAST_COUNT=powerUpBiggerBlast;

			//id 11
			int powerUpFreezeTime;
			int.TryParse(fb_data["power_up_freeze_time"].ToString(),out powerUpFreezeTime);
			GameData.POWERUP_FREEZE_TIME_COUNT=powerUpFreezeTime;

			//id 12
			int powerUpMultiplier;
			int.TryParse(fb_data["power_up_multiplier"].ToString(),out powerUpMultiplier);
			GameData.POWERUP_MULTIPLIER_COUNT=powerUpMultiplier;
			
			//id 17
			GameData.POWERUP_USED_TIME = back_to_utc(fb_data["power_up_time"].ToString());

			//id 13
			int powerUpCode=0;
			if(fb_data["power_up_name"].ToString()=="power_up_bigger_blast")
			{
				powerUpCode=1;
			}
			else if(fb_data["power_up_name"].ToString()=="power_up_freeze_time")
			{
				powerUpCode=2;
			}
			else if(fb_data["power_up_name"].ToString()=="power_up_multiplier")
			{
				powerUpCode=3;
			}
			

			if(powerUpCode==1)
			{
				GameData.CURRENT_POWERUP = PowerUpType.TYPE.BIGGER_BLAST;
				GameData.HAS_USED_THE_POWERUP = true;
			}
			
			else if (powerUpCode== 2)
			{
				GameData.CURRENT_POWERUP = PowerUpType.TYPE.FREEZE_TIME;				
				GameData.HAS_USED_THE_POWERUP = true;
			}
			
			else if (powerUpCode== 3)
			{
				GameData.CURRENT_POWERUP = PowerUpType.TYPE.MULTIPLIER;
				GameData.HAS_USED_THE_POWERUP = true;
			}

			// The enum is passed as its integer value, and only when the server named a known
			// power-up.
			if(powerUpCode!=0)
				GameData.Instance.UpdatePowerUpTime((int)GameData.CURRENT_POWERUP);

			//id 16
			IList popups  = (IList)fb_data["popup"];
			
			
			for(int i=0;i<popups.Count;i++)
			{
				IDictionary popupdata = (IDictionary)popups[i];
				
				if(popupdata==null)
				{
					SendLog.Log("value null");
				}
				else
				{
					string text = popupdata["text"].ToString();
					SendLog.Log("text" + text);
					string is_forced = popupdata["is_forced"].ToString();
					SendLog.Log("is_forced" + is_forced);

					
					if(is_forced=="1")
					{
						Refrence.popup_call(text, true, true, "popup_created");
					}
					else
					{
						Refrence.popup_call(text, true, false, "popup_created");
					}
					
				}
			}
			
			SendLog.Log("in if");
			// after_Login uses only the static lfb reference, so this fresh instance is only a way
			// to make the call.
			api_general API = new api_general ();
			
			API.after_Login ();

			// A second save persists the fields set after the first save above.
			GameData.Instance.SaveData ();
			
			
		}
		else
		{
            // A network error also clears GameUI.HitButton, which the missing-"data" path above
            // does not do.
            SendLog.Log("error" + w.error);
            FB.Logout();
			GameUI.HitButton=false;
			DeactivateLoader();
			Refrence.popup_call("Some Problem Occurred. Please Login Again", true, false, "popup_created");
            yield break;
		}
		
		
	}

	 /// <summary>
	 /// Reshapes a stored time for the server. The "d" output splits on "/" into [MM, dd, yyyy],
	 /// and the parts are rejoined as yyyy-MM-dd followed by the time.
	 /// </summary>
	 static string ConvertDate(string DATE)
	{
		// Returning early on an empty string avoids Convert.ToDateTime, which throws
		// FormatException on an empty string.
		if (DATE == string.Empty)
			return string.Empty;

		DateTime dateTime = Convert.ToDateTime (DATE, CultureInfo.InvariantCulture);
		
		// The invariant culture's MM/dd/yyyy and HH:mm:ss, whatever the device's region.
		String date = dateTime.ToString("d", CultureInfo.InvariantCulture);
		
		String time = dateTime.ToString("T", CultureInfo.InvariantCulture);
		
		String[] dateParts= date.Split(new string[] { "/" }, StringSplitOptions.None);
		return dateParts[2]+ "-" + dateParts[0] +"-"+dateParts[1] +" "+ time;
	}
	
	/// <summary>
	/// Does the reverse of ConvertDate's reordering. It takes "yyyy-MM-dd HH:mm:ss" and returns the
	/// string "MM/dd/yyyy HH:mm:ss".
	/// </summary>
	static string back_to_utc(string _date)
	{
		if (_date == string.Empty)
			return string.Empty;
		
		// The server's all-zero timestamp means no power-up time and is stored as empty.
		if (_date == "0000-00-00 00:00:00")
			return string.Empty;

		// The input needs a space between date and time. Without one, dateAndTime[1] throws
		// IndexOutOfRangeException.
		String[] dateAndTime= _date.Split(new string[] { " " }, StringSplitOptions.None);
		string date = dateAndTime [0];
		string time = dateAndTime [1];

		string[] dateParts = date.Split(new string[] { "-" }, StringSplitOptions.None);
		// The split gives [yyyy, MM, dd], and the parts are rejoined in the order 1, 2, 0 with
		// "/".
		date=dateParts[1]+"/"+dateParts[2] +"/"+dateParts[0] +" "+ time;

		DateTime dateTime = Convert.ToDateTime (date, CultureInfo.InvariantCulture);

		return date;
	}

	/// <summary>
	/// Sends Afterfb_LoginWait to the Login_FB component. DontRequireReceiver means that, if no
	/// component on that object has the method, the message is dropped without an error.
	/// </summary>
	public void after_Login()
	{
		lfb.SendMessage ("Afterfb_LoginWait",SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Called when a reply has flag "0". A Facebook user is logged out only when
	/// GameUI.IsGameInProgress is false; otherwise nothing happens. A user who is not logged in to
	/// Facebook is told to select a hospital again and is always logged out.
	/// </summary>
	public static void forced_logout()
	{
		if (FB.IsLoggedIn) 
		{
			if(!GameUI.IsGameInProgress){
				Refrence.popup_call("Invalid Access Token. Please Login Again.", true, false, "popup_created");
				lfb.logout(); //logs out from fb
				
			}
		}
		else
		{
			Refrence.popup_call("Invalid Access Token. Select Hospital Again.", true, false, "popup_created");
			lfb.logout();
		}
	}



	//check for update
	public static IEnumerator update_popup_check()
	{
		Debug.Log ("in update popup");

		WWWForm form = new WWWForm();
		form.AddField ("app_version", "102");
		form.AddField ("device_type", "0");

		// The URL is rebuilt here from baseurl, so this check works even if Awake has not run yet.
		update_popup_url = baseurl+"index.php?action=update_popup";

		WWW w = new WWW(update_popup_url,form);

		yield return w;
		Debug.Log ("www :" + w.text);
		// CheckUpdate is set as soon as the request finishes, whether it succeeded or failed.
		Store.CheckUpdate = true;
		if(w.error == null)
		{
			IDictionary update_data = Json.Deserialize(w.text) as IDictionary;

			// Any reply text containing "error" ends the check without changing the update flags.
			if(w.text.Contains("error"))
			{
				string flag = update_data["flag"].ToString();
				SendLog.Log("flag" + flag);
					
				if(flag=="0")
				{
				}
					
				yield break;
			}

			Debug.Log ("in update");
			IList update = (IList)update_data["popup"];
			
			Debug.Log ("update:" + update.Count);

			// Only the first popup entry is used, and an empty list leaves the flags untouched.
			if(update.Count>0)
			{
				Debug.Log ("update:" + update[0].ToString());

				IDictionary popupdata = (IDictionary)update[0];
				
				string text = popupdata["text"].ToString();

				Debug.Log ("text:" + text);
				Store.UpdateText = text;
				
				// Refrence is taken again from the GameObject named "UI". This replaces the
				// component that Awake stored.
				Refrence = GameObject.Find("UI").GetComponent<Store>();
				
				// "0" marks an optional update and "1" a forced update. Any other value sets
				// neither flag. The Debug.Log lines print each flag's value before it is set.
				if(popupdata["is_forced"].ToString()=="0")
				{
					Debug.Log ("UpdateAvailable:" + Store.UpdateAvailable);

					//update available only
					Store.UpdateAvailable = true;
				}
				else if(popupdata["is_forced"].ToString()=="1")
				{
					Debug.Log ("ForcedUpdate:" + Store.ForcedUpdate);
					//forced  update
					Store.ForcedUpdate = true;
				}	
			}
		}
		else
		{
			yield break;
		}
		
	}
	
	//update points
	public static IEnumerator update_PointsnWait()
	{
		
		// Sends GAME_SCORE as points, while the login calls send TOTAL_SCORE. The remaining fields
		// mirror the local counts.
		WWWForm form = new WWWForm();
		form.AddField ("access_token" , GameData.accessToken);
		form.AddField ("points" , GameData.GAME_SCORE);
		form.AddField ("level" , GameData.LEVEL_CLEARED);
		form.AddField ("coins" , GameData.TOTAL_COINS);
		form.AddField ("power_up_bigger_blast" , GameData.POWERUP_BIGGER_BLAST_COUNT);
		form.AddField ("power_up_freeze_time" , GameData.POWERUP_FREEZE_TIME_COUNT);
		form.AddField ("power_up_multiplier" , GameData.POWERUP_MULTIPLIER_COUNT);
		form.AddField ("boost_bigger_blast" , GameData.BOOST_BIGGER_BLAST_COUNT);
		form.AddField ("boost_freeze_time" , GameData.BOOST_FREEZE_TIME_COUNT);
		form.AddField ("boost_bomb" , GameData.BOOST_BOMB_COUNT);
		form.AddField ("boost_multiplier" , GameData.BOOST_MULTIPLIER_COUNT);
		form.AddField ("boost_illegal_swipe" , GameData.BOOST_ILLEGALSWIPE_COUNT);
		
		WWW w = new WWW(updatePoints_url,form);
		yield return w;
		
		SendLog.Log(w.error);
		
		if(w.error == null)
		{
			IDictionary update_data = Json.Deserialize(w.text) as IDictionary;
			
			// Whatever the flag, an error reply changes nothing locally.
			if(w.text.Contains("error"))
			{
				string flag = update_data["flag"].ToString();
				SendLog.Log("flag" + flag);
					
				if(flag=="0")
				{
				}
					
				yield break;
			}
		}
		else
		{
			//points error
			yield break;
		}
		
		
	}

	// device token login
	public static IEnumerator device_Token_LoginWait()
	{
		
		// Logs in without Facebook, keyed by the push token or the device identifier. It applies
		// only the account fields from the reply, not the coins, counts or power-up state.
		WWWForm form = new WWWForm();
		form.AddField ("device_type" , "0");

		if( PushNotificationsListner.HEX_TOKEN == null ||   PushNotificationsListner.HEX_TOKEN== string.Empty )
		{
			form.AddField ("device_token" , SystemInfo.deviceUniqueIdentifier);
		}
		else
		{
			form.AddField ("device_token" , PushNotificationsListner.HEX_TOKEN);
		}

		form.AddField ("level" , GameData.LEVEL_CLEARED);
		form.AddField ("hospital_id" , GameData.hospital_id);
		form.AddField ("app_version", "102");
		form.AddField ("device_id" , GameData.GAID);
		
		WWW w = new WWW(devicetoken_url,form);
		
		yield return w;
		
		
		if(w.error == null)
		{
			SendLog.Log("printing text");
			SendLog.Log("text " + w.text.Length);
			
			IDictionary login_data = Json.Deserialize(w.text) as IDictionary;

			SendLog.Log("1");
			// As in fb_LoginWait, a reply without "data" logs out Facebook and shows a popup, here
			// asking the user to try again later.
			if(!w.text.Contains("data"))
			{
                SendLog.Log("error");
				FB.Logout();
				DeactivateLoader();
				Refrence.popup_call("Some Problem Occurred. Please try agian later.", true, false, "popup_created");
				yield break;
			}

			
			IDictionary userData = (IDictionary)login_data["data"];
			
			string user_id = userData["user_id"].ToString();

			GameData.accessToken = userData["access_token"].ToString();

			int pushStatus;
			int.TryParse(userData["push_status"].ToString(),out pushStatus);
			GameData.pushStatus=pushStatus;
			
			int levelCleared;
			int.TryParse(userData["level"].ToString(),out levelCleared);
			GameData.LEVEL_CLEARED=levelCleared;

			// This save runs before CALL_FROM_SERVER is set. The save at the end of the success
			// path persists that flag.
			GameData.Instance.SaveData();
			
			GameData.CALL_FROM_SERVER = true;
			
			int highScore;
			int.TryParse(userData["high_score"].ToString(),out highScore);
			GameData.TOTAL_SCORE=highScore;
			SetBadges();

			int newReg;
			int.TryParse(userData["new_reg"].ToString(),out newReg);
			GameData.new_reg=newReg;
			
			//id 16
			IList popups  = (IList)userData["popup"];
			
			for(int i=0;i<popups.Count;i++)
			{
				IDictionary popupdata = (IDictionary)popups[i];
				
				if(popupdata==null)
				{
					SendLog.Log("value null");
				}
				else
				{
					string text = popupdata["text"].ToString();

					string is_forced = popupdata["is_forced"].ToString();

					
					if(is_forced=="1")
					{
						Refrence.popup_call(text, true, true, "popup_created");
					}
					else
					{
						Refrence.popup_call(text, true, false, "popup_created");
					}
				}
			}

			SendLog.Log("12");
			GameData.Instance.SaveData ();
			
			// The game moves on only when the hospital screen is active. Otherwise the reply is
			// applied and saved silently.
			if (refrenceScript.hospitalInst.activeInHierarchy) 
			{
				refrenceScript.CheckAPI = true;
				refrenceScript.loading.SetActive(false);
				refrenceScript.ProceedNext();
			}

		}
		else
		{
			// Unlike fb_LoginWait, a network error here does not log out of Facebook.
			DeactivateLoader();
			
			Refrence.popup_call("Some Problem Occurred. Please try again later.", true, false, "popup_created");
			
			yield break;
		}
		
		
	}
	
	
	// private static member to set badges
	static void SetBadges() 
	{
		if(GameData.TOTAL_SCORE>=25000 && GameData.TOTAL_SCORE<50000)
		{
			GameData.Badges_Rank=1;
			
		}
		else if(GameData.TOTAL_SCORE>=50000 && GameData.TOTAL_SCORE<100000)
		{
			GameData.Badges_Rank=2;
			
		}
		else if(GameData.TOTAL_SCORE>=100000 && GameData.TOTAL_SCORE<150000)
		{
			GameData.Badges_Rank=3;
			
		}
		else if(GameData.TOTAL_SCORE>=150000 && GameData.TOTAL_SCORE<200000)
		{
			GameData.Badges_Rank=4;
			
		}
		else if(GameData.TOTAL_SCORE>=200000 && GameData.TOTAL_SCORE<250000)
		{
			GameData.Badges_Rank=5;
			
		}
		else if(GameData.TOTAL_SCORE>=250000 && GameData.TOTAL_SCORE<300000)
		{
			GameData.Badges_Rank=6;
			
		}
		else if(GameData.TOTAL_SCORE>=300000 && GameData.TOTAL_SCORE<350000)
		{
			GameData.Badges_Rank=7;
			
		}
		else if(GameData.TOTAL_SCORE>=350000 && GameData.TOTAL_SCORE<400000)
		{
			GameData.Badges_Rank=8;
			
		}
		else if(GameData.TOTAL_SCORE>=400000 && GameData.TOTAL_SCORE<500000)
		{
			GameData.Badges_Rank=9;
			
		}
		else if(GameData.TOTAL_SCORE>=500000 )
		{
			GameData.Badges_Rank=10;
			
		}

		// The save runs on every call, even when no band matched.
		GameData.Instance.SaveData ();
	}
	
	//update coins
	public static IEnumerator update_CoinsWait()
	{
		
		// Reports the new coin total together with GameUI's coins_price as the price paid.
		WWWForm form = new WWWForm();
		form.AddField ("access_token" , GameData.accessToken);
		form.AddField ("coins" , GameData.TOTAL_COINS);
		form.AddField("price" , refrenceScript.coins_price.ToString());
		
		WWW w = new WWW(updatecoins_url,form);
		yield return w;
		
		
		if(w.error == null)
		{
			IDictionary update_data = Json.Deserialize(w.text) as IDictionary;
			
			if(w.text.Contains("error"))
			{
				string flag = update_data["flag"].ToString();
				SendLog.Log("flag" + flag);
					
				// Only flag "0" has an effect: it forces a logout. Other error flags end silently.
				if(flag=="0")
				{
					forced_logout ();
				}
					
				yield break;
			}
		}
		else
		{
			//coins error
			yield break;
		}
		
		
	}
	
	//update powerup
	public static IEnumerator update_PowerupWait()
	{
		
		// Reports a single use of CURRENT_POWERUP. It sends the same name mapping as the login
		// call and a fixed power_count of "1".
		WWWForm form = new WWWForm();
		form.AddField ("access_token" , GameData.accessToken);
		if (GameData.CURRENT_POWERUP == PowerUpType.TYPE.BIGGER_BLAST)
		{
			form.AddField ("power_name" , "power_up_bigger_blast");
		}
		else if (GameData.CURRENT_POWERUP == PowerUpType.TYPE.FREEZE_TIME)
		{
			form.AddField ("power_name" , "power_up_freeze_time");
		}
		else if (GameData.CURRENT_POWERUP == PowerUpType.TYPE.MULTIPLIER)
		{
			form.AddField ("power_name" , "power_up_multiplier");
		}
		else
		{
			form.AddField ("power_name" , "");
		}
		// The time goes through ConvertDate, so an empty POWERUP_USED_TIME is sent as an empty
		// string.
		form.AddField ("power_time" , ConvertDate(GameData.POWERUP_USED_TIME));
		form.AddField ("power_count" , "1");
		
		WWW w = new WWW(updatePowerUp_url,form);
		yield return w;
		
		SendLog.Log(w.error);
		
		if(w.error == null)
		{
			IDictionary update_data = Json.Deserialize(w.text) as IDictionary;
			
			if(w.text.Contains("error"))
			{
				string flag = update_data["flag"].ToString();
				SendLog.Log("flag" + flag);
					
				if(flag=="0")
				{
				}
					
				yield break;
			}
		}
		else
		{
			//powerup error
			yield break;
		}
		
		
	}
	
	
	// FETCH HOSPITAL LIST
	public static IEnumerator fetch_Hospital()
	{
		
		//HOSPITAL LISTING
		WWWForm form = new WWWForm();
				
		// The request carries only a fixed flag of "1".
		form.AddField ("flag" , "1");
		
		WWW w = new WWW(fetch_hospital_url,form);
		yield return w;

		if(w.error == null)
		{
			
			IDictionary hospital_data = Json.Deserialize(w.text) as IDictionary;
			
			if(!w.text.Contains("data"))
			{
				yield break;
			}
			
			IList data = (IList)hospital_data["data"];
			
			// Entries are appended to hospital_list. The list is emptied only in Awake, so
			// repeated calls add on top of earlier results.
			foreach(IDictionary _data in data)
			{
				
				hospital hos = new hospital();
				int val;
				// A non-numeric hospital_id is stored as 0.
				int.TryParse(_data["hospital_id"].ToString(),out val);
				hos.hospital_id = val;
				
				hos.hospital_name = _data["hospital_name"].ToString();
				hos.hospital_state = _data["state"].ToString();

				hospital_list.Add(hos);
				
				
				
			}
			
			int count=0;
			while(count<hospital_list.Count)
			{
				count++;
			}
		}
		else
		{
			// Some Problem Occured
			yield break;
		}
	}
	
	
	//fill up the leader board
	static void fillData(IList data)
	{
		
		try
		{
			// The list is not cleared first, so each call adds to earlier results.
			for(int i=0; i<data.Count; i++)
			{
				
				IDictionary entry = (IDictionary)data[i];
				
				if(entry==null)
				{
					
					SendLog.Log("null value caught");
					
				}
				else
				{
					leaderboard_class _leader = new leaderboard_class();
					
					
					int val;
					int.TryParse(entry["user_id"].ToString(), out val);
					_leader._id = val;
					
					_leader.points = entry["points"].ToString();
					
					_leader._name = entry["user_name"].ToString();
					
					user_leaderboard.Add(_leader);
					
				}
				
			}
		}
		catch (Exception ex)
		{
			
			SendLog.Log ("null value caught");
			
		}
	}
	
	//fill up the leader board
	static void fillHospitalData(IList hospital_data)
	{
		
		try
		{
			for(int i=0; i<hospital_data.Count; i++)
			{
				
				IDictionary entry = (IDictionary)hospital_data[i];
				
				if(entry==null)
				{
					
					SendLog.Log("null value caught");
					
				}
				else
				{
					leaderboard_class _leader = new leaderboard_class();
					
					
					int val;
					int.TryParse(entry["hospital_id"].ToString(), out val);
					_leader._id = val;
					
					_leader.points = entry["points"].ToString();
					
					_leader._name = entry["hospital_name"].ToString();
					
					hospital_leaderboard.Add(_leader);
					
				}
				
			}
		// These steps run only when the loop finishes without an exception. leaderboard repeats
		// the same three steps after this method returns.
		DeactivateLoader();
		GameUI.Hit_Leaderboard = true;
		refrenceScript.OnLeaderBoardPressed ();
		}
		catch (Exception ex)
		{
			
			SendLog.Log ("null value caught");
			
		}
	}
	
	
	
	//LEADERBOARD
	public static IEnumerator leaderboard()
	{
		
		WWWForm form = new WWWForm();
		form.AddField ("access_token" , GameData.accessToken);
		
		WWW w = new WWW(leaderboard_url,form);
		yield return w;
		
		if(w.error == null)
		{
			IDictionary leaderboard_response = Json.Deserialize(w.text) as IDictionary;
			
			
			if(w.text.Contains("error"))
			{
				string flag = leaderboard_response["flag"].ToString();
				
				// Flag "0" forces a logout. Any other error flag hides the loader and shows the
				// connection popup.
				if(flag=="0")
				{
					//Back to Login
					forced_logout ();
					yield break;
				}
				
				DeactivateLoader();
				Refrence.popup_call("Please Check your Internet Connection.", true, false, "popup_created");
				yield break;
			}
			
			IDictionary leaderboard_data = (IDictionary)leaderboard_response["leader_board"];
			
			IList data = (IList)leaderboard_data["users"];
			
			
			{
				
				
				// fillData swallows its own exceptions, so the steps below still run after a bad
				// entry.
				fillData(data);
				
				{
					int k=0;
					while(k<user_leaderboard.Count)
					{
						
						SendLog.Log(user_leaderboard[k]._id.ToString());
						SendLog.Log(user_leaderboard[k]._name);
						SendLog.Log(user_leaderboard[k].points);
						
						k++;
					}
					
				}
			}
			
			IList hospital_data = (IList)leaderboard_data["hospitals"];
			
			
			{
				
				
				// After this call, the loader is hidden and OnLeaderBoardPressed has already run
				// once if the hospital loop completed.
				fillHospitalData(hospital_data);
			}
			
			
			//LOADING THE LEADERBOARD
			{
				int k=0;
				while(k<hospital_leaderboard.Count)
				{
					
					SendLog.Log(hospital_leaderboard[k]._id.ToString());
					SendLog.Log(hospital_leaderboard[k].points);
					SendLog.Log(hospital_leaderboard[k]._name);
					k++;
				}
				
			}
			
			DeactivateLoader();
			GameUI.Hit_Leaderboard = true;
			refrenceScript.OnLeaderBoardPressed ();
	}
	else
	
	{
		
		SendLog.Log(" error");
		DeactivateLoader();
		Refrence.popup_call("Please Check your Internet Connection.", true, false, "popup_created");
		
		yield break;
		// Some Problem Occured
	}
	
	}
	
	// CHANGE HOSPITAL
	public static IEnumerator change_hospital()
	{
		
		// Sends the selected GameData.hospital_id. On success it moves on only if the hospital
		// screen is active, the same as device_Token_LoginWait.
		WWWForm form = new WWWForm();
		form.AddField ("access_token" , GameData.accessToken);
		form.AddField ("hospital_id" , GameData.hospital_id);
		
		WWW w = new WWW(changeHospital_url,form);
		
		yield return w;
		
		
		if(w.error == null)
		{
			IDictionary update_hospital = Json.Deserialize(w.text) as IDictionary;
			
			
			if(w.text.Contains("error"))
			{
				string flag = update_hospital["flag"].ToString();
				SendLog.Log("flag" + flag);
				
				// Flag "0" forces a logout. Other error flags hide the loader and show the
				// connection popup.
				if(flag=="0")
				{
					forced_logout ();
				}
				else
				{
					//some problem occured
					DeactivateLoader();
					Refrence.popup_call("Please Check your Internet Connection.", true, false, "popup_created");
				}
				
				yield break;
			}
			
			if (refrenceScript.hospitalInst.activeInHierarchy) 
			{
				refrenceScript.CheckAPI = true;
				refrenceScript.loading.SetActive(false);
				refrenceScript.ProceedNext();
			}
		}
		else
		{
			//hospital change error
			DeactivateLoader();
			Refrence.popup_call("Please Check your Internet Connection.", true, false, "popup_created");
			yield break;
		}
		
	}
	
	// CHANGE PUSH STATUS
	public static IEnumerator change_push()
	{
		WWWForm form = new WWWForm();
		form.AddField ("access_token" , GameData.accessToken);
		
		// The flag sent is always "1". A successful reply is not read any further.
		form.AddField ("flag" , "1");
		
		WWW w = new WWW(changepush_url,form);
		
		yield return w;
		
		SendLog.Log(w.error);
		
		if(w.error == null)
		{
			IDictionary update_pushstatus = Json.Deserialize(w.text) as IDictionary;
			
			
			if(w.text.Contains("error"))
			{
				string flag = update_pushstatus["flag"].ToString();
				SendLog.Log("flag" + flag);
				
				if(flag=="0")
				{
					forced_logout ();
				}
				else
				{
					//some problem occured
					DeactivateLoader();
					Refrence.popup_call("Please Check your Internet Connection.", true, false, "popup_created");
				}
				
				yield break;
			}
			
		}
		else
		{
			//push status error
			DeactivateLoader();
			Refrence.popup_call("Please Check your Internet Connection.", true, false, "popup_created");
			yield break;
		}
		
		
	}
	
	//LOGOUT BUTTON
	public static IEnumerator logout_api()
	{
		
		// The local logout runs whether the request succeeds or fails: Facebook logout if logged
		// in, then the wipe of PlayerPrefs, then GameUI's Successful_Logout.
		WWWForm form = new WWWForm();
		form.AddField ("access_token" , GameData.accessToken);
		
		WWW w = new WWW(logout_url,form);
		
		yield return w;
		
		SendLog.Log(w.error);
		
		if(w.error == null)
		{
			if(FB.IsLoggedIn)
			{
				FB.Logout ();
			}
			
			// DeleteAll removes every PlayerPrefs key the app has stored, not only the login data.
			PlayerPrefs.DeleteAll();
			
			refrenceScript.Successful_Logout ();
			
		}
		else
		{
			
			if(FB.IsLoggedIn)
			{
				FB.Logout ();
			}

			PlayerPrefs.DeleteAll();
			refrenceScript.Successful_Logout ();
			// Some Problem Occured
			yield break;
		}
		
	}

	//update powers
	public static IEnumerator update_Powers()
	{
		
		// Sends the coin total and every power-up and boost count. On an error reply, only flag
		// "0" has an effect.
		WWWForm form = new WWWForm();
		form.AddField ("access_token" , GameData.accessToken);
		form.AddField ("coins" , GameData.TOTAL_COINS);
		form.AddField ("power_up_bigger_blast" , GameData.POWERUP_BIGGER_BLAST_COUNT);
		form.AddField ("power_up_freeze_time" , GameData.POWERUP_FREEZE_TIME_COUNT);
		form.AddField ("power_up_multiplier" , GameData.POWERUP_MULTIPLIER_COUNT);
		form.AddField ("boost_bigger_blast" , GameData.BOOST_BIGGER_BLAST_COUNT);
		form.AddField ("boost_freeze_time" , GameData.BOOST_FREEZE_TIME_COUNT);
		form.AddField ("boost_bomb" , GameData.BOOST_BOMB_COUNT);
		form.AddField ("boost_multiplier" , GameData.BOOST_MULTIPLIER_COUNT);
		form.AddField ("boost_illegal_swipe" , GameData.BOOST_ILLEGALSWIPE_COUNT);
		
		WWW w = new WWW(update_power_url,form);
		yield return w;
		
		
		if(w.error == null)
		{
			IDictionary update_data = Json.Deserialize(w.text) as IDictionary;
			
			if(w.text.Contains("error"))
			{
				string flag = update_data["flag"].ToString();

				SendLog.Log("flag" + flag);
					
				if(flag=="0")
				{
					forced_logout ();
				}
					
				yield break;
			}
		}
		else
		{
			//powers error
			yield break;
		}		
		
	}
	
	
	//PROFILE SETUP
	public static IEnumerator GetHospitalList()
	{
		
		//HOSPITAL LISTING
		WWWForm form = new WWWForm();		
		// Sends the same request as fetch_Hospital, but the reply is parsed by getHospitalData to
		// fill the state picker.
		form.AddField ("flag" , "1");
		
		WWW w = new WWW(fetch_hospital_url,form);
		
		yield return w;
		
		// On a network error, this block runs and then the else branch below also runs. That hides
		// the loader again and logs a second time.
		if(w.error!=null)
		{
			refrenceScript.loading.SetActive(false);
			
			Refrence.popup_call("Please Check your Internet Connection.", true, false, "popup_created");
			
			SendLog.Log("Unable to fetch list.");
		}

		if(w.text!=string.Empty && w.error==null)
		{

			// getHospitalData does the UI work itself. The returned dictionary is only kept here
			// in a local variable.
			Dictionary<string, List<string>> _DATA = getHospitalData(w.text);

			//list of  hospital
			int loopA=0;

			while(loopA<refrenceScript.hospitalsState.Count)
			{
				loopA++;
			}
			
			SendLog.Log("gameui:"+GameUI._DATA);

		}

		else
		{
			//CANCELLED 
			refrenceScript.loading.SetActive(false);
			SendLog.Log("Unable to fetch list.");
		}
	
	}

	//dictionary to save the hospital list
	private static  Dictionary<string, List<string>> getHospitalData(string _JSON)
	{

		//put in dictionary
		IDictionary hospital_data = Json.Deserialize(_JSON) as IDictionary;
		IList data = (IList)hospital_data["data"];
		
		Dictionary<string, List<string>> _STORAGE = new Dictionary<string, List<string>>();
		
		for(int i=0; i<data.Count; i++)
		{
			IDictionary entry = (IDictionary)data[i];
			
			string _hospital_state = entry["full_state_name"].ToString();
			string _hospitalname = entry["hospital_name"].ToString();
			string _hospitalID = entry["hospital_id"].ToString();
			
			// When names repeat, the first id seen is kept.
			if(!HospitalIDInfo.ContainsKey(_hospitalname))
			{
				HospitalIDInfo.Add(_hospitalname,_hospitalID);
			}

			if(_STORAGE.ContainsKey(_hospital_state))
			{
				if(! refrenceScript.hospitalsState.Contains(_hospital_state))
				{
					refrenceScript.hospitalsState.Add(_hospital_state);

					if(!refrenceScript.ID.Contains(_hospitalID))
					{
						refrenceScript.ID.Add (_hospitalID);
					}
				}
				_STORAGE[_hospital_state].Add(_hospitalname);
			}
			
			else
			{
				_STORAGE.Add(_hospital_state, new List<string>());
				
				_STORAGE[_hospital_state].Add(_hospitalname);
				
				if(! refrenceScript.hospitalsState.Contains(_hospital_state))
				{
					refrenceScript.hospitalsState.Add(_hospital_state);
					
					if(!refrenceScript.ID.Contains(_hospitalID))
					{
						refrenceScript.ID.Add (_hospitalID);
					}
				}

			}
		}
		
		GameUI._DATA = _STORAGE;
		
		refrenceScript.loading.SetActive(false);
		
		refrenceScript.completeAnimation = false;
		GameUI.Hit_Hospital = true;
		refrenceScript.OnStartSplashPressed ();
		//give in dictionary
		return _STORAGE;

	}
	
	
	// DEACTIVATE LOADING SCREEN
	public static void DeactivateLoader()
	{
		// Only loading is null-checked. refrenceScript has to be set already, by Awake.
		if (refrenceScript.loading != null) 
		{
			if (refrenceScript.loading.activeInHierarchy) 
			{
				refrenceScript.loading.SetActive(false);
			} 
			
		}
	}
}
