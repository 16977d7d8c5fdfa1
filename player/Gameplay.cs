// The host's part for playing a level: the character the level's end shows, the sound effects, and
// the prefabs of the game HUD, the end-of-level panels and the pause panel, with the named children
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
				Blank("Sprite", Blank("1", bottom));
				Blank("Sprite", Blank("2", bottom));
				BlankButton("Sprite", Blank("Power", hud), "PowerEquippedPressed");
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
				return win;
			});
			EngineHost.RegisterPrefab("GameOver", () =>
			{
				GameObject over = EngineHost.Placeholder("GameOver");
				BlankButton("PlayButton", over, "OnPlayAgainPressed");
				BlankButton("EndButton", over, "OnEndPressed");
				return over;
			});
			// The pause panel: its audio toggle.
			EngineHost.RegisterPrefab("GamePause", () =>
			{
				GameObject pause = EngineHost.Placeholder("GamePause");
				GameObject audio = Blank("Audio", pause);
				audio.AddComponent<BoxCollider>();
				audio.AddComponent<UIToggle>();
				return pause;
			});
		}
	}
}
