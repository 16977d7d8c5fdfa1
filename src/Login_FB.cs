using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on "UI": signs the player in with Facebook, sends the profile to the game's server
/// (api_general.fb_LoginWait, which answers with Afterfb_LoginWait) and then leads on to Home;
/// logout is the game's own logout (the server told, saved data wiped, back to the start).
/// </summary>
public class Login_FB : MonoBehaviour
{
	GameUI refrence;

	void Awake()
	{
		refrence = GetComponent<GameUI>();
		if (!FB.IsInitialized)
		{
			FB.Init(null);
		}
	}

	public void login()
	{
		refrence.loading.SetActive(true);
		FB.Login("email", OnLogin);
	}

	void OnLogin(FBResult result)
	{
		if (result.Error != null || !FB.IsLoggedIn)
		{
			refrence.loading.SetActive(false);
			GetComponent<Store>().popup_call("Facebook Login Failed. Please try again.", true, false, "popup_created");
			return;
		}
		// The name and email that fb_LoginWait sends come from the player's profile.
		FB.API("/me?fields=name,email", HttpMethod.GET, OnProfile);
	}

	void OnProfile(FBResult result)
	{
		IDictionary me = result.Error == null ? Facebook.MiniJSON.Json.Deserialize(result.Text) as IDictionary : null;
		if (me != null)
		{
			GameData.fb_name = me["name"].ToString();
			if (me.Contains("email"))
			{
				GameData.fb_email = me["email"].ToString();
			}
		}
		StartCoroutine(api_general.fb_LoginWait());
	}

	void Afterfb_LoginWait()
	{
		refrence.Successfully_LoggedIN();
	}

	public void logout()
	{
		StartCoroutine(api_general.logout_api());
	}
}
