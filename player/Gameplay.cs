// The host's part for playing a level: the character the level's end shows, the sound effects, and
// the prefabs of the game HUD, the end-of-level, badge, pause and power-up panels, with the named children
// that the code finds by GameObject.Find (active objects only) and the buttons whose functionName or
// collider a job needs. They are blank placeholders otherwise: any child the code looks up by path,
// and any label or sprite it fills, is made on the way.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>A blank child that is a button sending function to "UI" (GameUI sets each panel's targets).</summary>
		static GameObject BlankButton(string name, GameObject parent, string function)
		{
			GameObject go = Blank(name, parent);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButtonMessage>().functionName = function;
			return go;
		}

		/// <summary>A result panel's way to the store and the leaderboard, which come back to it.</summary>
		static void ResultButtons(GameObject panel)
		{
			BlankButton("StoreButton", panel, "OnGameWinStorePressed");
			BlankButton("LeaderBoardButton", panel, "OnLeaderBoardPressed");
		}

		static partial void BuildGameplay()
		{
			// FinishGame shows the character happy or sad on its texture.
			GamePlayCamera.transform.Find("Character").gameObject.AddComponent<UITexture>();
		}

		static partial void RegisterGameplayPrefabs()
		{
			// The sound effects that AudioHandler loads untyped and plays for their length.
			foreach (string clip in new[] { "4combo", "4comboblast", "candyswipe", "candyland", "gameover", "BombBlast", "5combo",
				"tlformation", "tlblast", "wrapperblast", "4+5", "NormalFormation", "Happysun" })
			{
				string name = clip;
				EngineHost.RegisterAsset("AudioAssets/" + name, () => new AudioClip { name = name });
			}
			// The HUD, GamePlayUI on its root: what the code finds by name (two boosts, the moves or time
			// value, the extra timer's bar, the illegal swipe's arrows) and the power-up's equip button,
			// whose collider the code turns off once one is on.
			EngineHost.RegisterPrefab("GameUI", () =>
			{
				GameObject hud = EngineHost.Placeholder("GameUI");
				GameObject bottom = Blank("BottomTexture", hud);
				string[] boosts = { "OnBiggerBlastPressed", "OnExtraTimePressed", "OnMultiplierPressed", "OnIllegalSwipePressed", "OnSpecialBlastPressed" };
				for (int i = 0; i < boosts.Length; i++) Blank("Sprite", BlankButton((i + 1).ToString(), bottom, boosts[i]));
				BlankButton("Sprite", Blank("Power", hud), "PowerEquippedPressed");
				BlankButton("PauseButton", hud, "OnPausePressed");
				Blank("Value", Blank("Time", hud));
				Blank("TimeSprite", Blank("Timer", hud));
				Blank("leftArrow", hud);
				Blank("rightArrow", hud);
				hud.AddComponent<GamePlayUI>();
				return hud;
			});
			// The end-of-level panels: their buttons are found by name.
			EngineHost.RegisterPrefab("GameWin", () =>
			{
				GameObject win = EngineHost.Placeholder("GameWin");
				BlankButton("PlayButton", win, "OnPlayAgainPressed");
				BlankButton("ContinueButton", win, "OnContinuePressed");
				BlankButton("Facebook", Blank("3", win), "ShareOnFacebook");
				ResultButtons(win);
				return win;
			});
			EngineHost.RegisterPrefab("GameOver", () =>
			{
				GameObject over = EngineHost.Placeholder("GameOver");
				BlankButton("PlayButton", over, "OnPlayAgainPressed");
				BlankButton("EndButton", over, "OnEndPressed");
				ResultButtons(over);
				return over;
			});
			// The badge earned on a win: its button goes on to the win panel.
			EngineHost.RegisterPrefab("Achievements", () =>
			{
				GameObject badge = EngineHost.Placeholder("Achievements");
				BlankButton("OkButton", badge, "OnGameWin");
				return badge;
			});
			// The pause panel: its audio toggle, resume and end.
			EngineHost.RegisterPrefab("GamePause", () =>
			{
				GameObject pause = EngineHost.Placeholder("GamePause");
				GameObject audio = Blank("Audio", pause);
				audio.AddComponent<BoxCollider>();
				audio.AddComponent<UIToggle>();
				BlankButton("ResumeButton", pause, "OnResumePressed");
				BlankButton("EndButton", pause, "OnEndPressed");
				return pause;
			});
			// The power-up chooser: its three power-ups (counts in "N/Icon") and its cross.
			EngineHost.RegisterPrefab("PowerEquipped", () =>
			{
				GameObject chooser = EngineHost.Placeholder("PowerEquipped");
				GameObject grid = Blank("PowerupGrid", chooser);
				string[] powerUps = { "BiggerBlastPowerUpPressed", "FreezePowerUpPressed", "MultiplierPowerUpPressed" };
				for (int i = 0; i < powerUps.Length; i++) BlankButton((i + 1).ToString(), grid, powerUps[i]);
				BlankButton("CrossButton", chooser, "crosspressed");
				return chooser;
			});
		}
	}
}
