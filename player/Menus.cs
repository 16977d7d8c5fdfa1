// The host's menu prefabs whose own scripts, named children or buttons the Home menus' jobs need: Home,
// the prize wheel, the credits roll, the settings panel's sliders, hints toggle and buttons, the badges
// grid. What else
// the code looks up in the settings and badges panels stays blank (placeholder roots).
using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The wheel's segments, named as GameUI.GetWheelPrize reads the prize.</summary>
		static readonly string[] WheelPrizes = { "Boosts", "500coins", "200coins", "2000coins", "Combo", "PowerUp" };

		static partial void RegisterMenuPrefabs()
		{
			// Home: its loader and the buttons of its menus.
			EngineHost.RegisterPrefab("Home", () =>
			{
				GameObject home = Obj("Home", null);
				Obj("Loader", home);
				Button(home, "Play", "ActivateLevelMapPanel");
				Button(home, "StoreButton", "OnStorePressed");
				Button(home, "SettingButton", "OnSettingPressed");
				Button(home, "WheelButton", "OnWheelPressed");
				Button(home, "BadgesButton", "OnBadgesPressed");
				Button(home, "LeaderBoardButton", "OnLeaderBoardPressed");
				Button(home, "DonateButton", "OnDonatePressed");
				Button(home, "MoreInfoButton", "OnMoreInfoButtonPressed");
				return home;
			});
			EngineHost.RegisterPrefab("Wheel", WheelPrefab);
			EngineHost.RegisterPrefab("wheelPrize", () =>
			{
				GameObject prize = EngineHost.Placeholder("wheelPrize");
				Button(prize, "ClaimButton", "ClaimPrize");
				return prize;
			});
			EngineHost.RegisterPrefab("CreditsScreen", CreditsPrefab);
			EngineHost.RegisterPrefab("Setting", () =>
			{
				GameObject setting = EngineHost.Placeholder("Setting");
				VolumeSlider(setting, "MusicProgressBar", "ChangeGameMusicVolume");
				VolumeSlider(setting, "SettingProgressBar", "ChangeEffectsVolume");
				Obj("HintsCheck", setting).AddComponent<UIToggle>();
				Button(setting, "LoginButton", "LoginLogoutButtonPressed");
				Button(setting, "LogoutButton", "LoginLogoutButtonPressed");
				Button(setting, "CreditsButton", "OnCreditScreenPressed");
				Button(setting, "TutorialButton", "TutorialPanel");
				Button(setting, "BackButton", "OnSettingBack");
				return setting;
			});
			EngineHost.RegisterPrefab("Badges", () =>
			{
				GameObject badges = EngineHost.Placeholder("Badges");
				GameObject grid = Obj("Grid", badges);
				for (int i = 1; i <= 10; i++) Obj("Points", Obj(i.ToString(), grid)).AddComponent<UILabel>();
				Button(badges, "BackButton", "OnSettingBack");
				return badges;
			});
		}

		/// <summary>A volume slider whose onChange calls the audio handler's method with the slider's value.</summary>
		static void VolumeSlider(GameObject parent, string name, string method)
		{
			UISlider slider = Obj(name, parent).AddComponent<UISlider>();
			EventDelegate change = new EventDelegate(AudioHandler.Instance, method);
			change.parameters[0].obj = slider;
			change.parameters[0].field = "value";
			slider.onChange.Add(change);
		}

		/// <summary>
		/// The wheel: "WheelElement" turns six segments (radius 100, 60 degrees apart) past the "Pointer"
		/// above it, which holds collision, its Rigidbody and trigger, and the "Needle"; "TurnButton"
		/// sends stop_button to it. Each segment's trigger lies 34.5 degrees behind it (none under the
		/// needle at rest): it meets the pointer when the segment is 20 degrees past it, and the wheel's
		/// swing back of 20 degrees then leaves that segment under the pointer.
		/// </summary>
		static GameObject WheelPrefab()
		{
			GameObject wheel = Obj("Wheel", null);
			WheelHandler handler = wheel.AddComponent<WheelHandler>();
			handler.WheelBase = Obj("WheelBase", wheel);
			GameObject element = Obj("WheelElement", handler.WheelBase);
			for (int i = 0; i < WheelPrizes.Length; i++)
			{
				float a = (30 + 60 * i) * Mathf.Deg2Rad, s = a + 34.5f * Mathf.Deg2Rad;
				GameObject segment = Obj(WheelPrizes[i], element);
				segment.transform.localPosition = new Vector3(100 * Mathf.Sin(s), 100 * Mathf.Cos(s), 0);
				BoxCollider box = segment.AddComponent<BoxCollider>();
				box.center = new Vector3(100 * (Mathf.Sin(a) - Mathf.Sin(s)), 100 * (Mathf.Cos(a) - Mathf.Cos(s)), 0);
				box.size = new Vector3(40, 40, 10);
				box.isTrigger = true;
			}
			GameObject pointer = Obj("Pointer", handler.WheelBase);
			pointer.transform.localPosition = new Vector3(0, 100, 0);
			pointer.AddComponent<Rigidbody>().useGravity = false;
			BoxCollider tip = pointer.AddComponent<BoxCollider>();
			tip.size = new Vector3(10, 10, 10);
			tip.isTrigger = true;
			Obj("Needle", pointer);
			pointer.AddComponent<collision>();
			handler.TimerLabel = Obj("TimerLabel", wheel).AddComponent<UILabel>();
			Button(wheel, "TurnButton", "stop_button").GetComponent<UIButtonMessage>().target = pointer;
			Button(wheel, "BackButton", "OnSettingBack");
			return wheel;
		}

		/// <summary>
		/// The credits: a scroll view with credits, whose list (a 400x800 widget with CheckCollision, a
		/// collider and a Rigidbody) rolls up until it touches "Collider", one unit above it.
		/// </summary>
		static GameObject CreditsPrefab()
		{
			GameObject screen = Obj("CreditsScreen", null);
			GameObject scroll = Obj("Scroll View", screen);
			scroll.AddComponent<UIScrollView>();
			scroll.AddComponent<credits>();
			GameObject list = Obj("List", scroll);
			UILabel label = list.AddComponent<UILabel>();
			label.width = 400;
			label.height = 800;
			list.AddComponent<BoxCollider>();
			list.AddComponent<Rigidbody>().useGravity = false;
			list.AddComponent<CheckCollision>();
			Obj("Collider", screen).AddComponent<BoxCollider>().transform.localPosition = new Vector3(0, 801, 0);
			Button(screen, "BackButton", "BackFromCredits");
			return screen;
		}
	}
}
