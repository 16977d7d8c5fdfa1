// The host's scenes: what Unity's scene files would hold for this game, in the plainest form: the
// named objects that the code finds, the game's scripts where the code looks for them, and the
// inspector values that the code leaves unset. Everything else is a blank placeholder.
using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The main scene's objects that the other parts of the scene hang on.</summary>
		public static GameObject UI, UIPanel, UIRoot, GamePlayCamera;
		/// <summary>GameUI's inspector fields for the level map, set by its part of the scene.</summary>
		static GameObject LevelMap;
		static MoveBallon Balloon;

		// The parts of the scene, and the prefabs, that each area of the game needs: a file each.
		static partial void BuildGameplay();
		static partial void BuildLevelMap();
		static partial void BuildMenus();
		static partial void BuildServerScreens();
		static partial void BuildStore();
		static partial void RegisterGameplayPrefabs();
		static partial void RegisterMenuPrefabs();
		static partial void RegisterStorePrefabs();
		static partial void RegisterServerPrefabs();

		/// <summary>The prefabs that the game loads by name, registered once the scenes are.</summary>
		public static void Register()
		{
			Prefabs.Register();
			RegisterGameplayPrefabs();
			RegisterMenuPrefabs();
			RegisterStorePrefabs();
			RegisterServerPrefabs();
		}

		/// <summary>The loading scene: the level table, and the spinner, which loads saved progress and then the main scene.</summary>
		public static void BuildLoading()
		{
			GameObject spinner = new GameObject("Loading");
			spinner.AddComponent<LevelParsing>();
			spinner.AddComponent<LoadingStart>();
		}

		public static GameObject Obj(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			if (parent) go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>A blank child: the code may look up any path or component inside it.</summary>
		public static GameObject Blank(string name, GameObject parent)
		{
			GameObject go = EngineHost.Placeholder(name);
			if (parent) go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>A button: a collider and a UIButtonMessage that sends function (to its target, set by the code).</summary>
		public static GameObject Button(GameObject parent, string name, string function)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButtonMessage>().functionName = function;
			return go;
		}

		static Camera Cam(GameObject go, float size)
		{
			Camera c = go.AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = size;
			go.transform.position = new Vector3(0, 0, -10);
			return c;
		}

		/// <summary>The main scene. Objects are built inactive, their inspector values set, then woken as Unity loads a scene.</summary>
		public static void BuildMain()
		{
			// The gameplay camera, with the character the level wave carries.
			GameObject camera = new GameObject("Camera");
			camera.SetActive(false);
			Camera gamePlayCamera = Cam(camera, 6);
			camera.tag = "MainCamera";
			camera.AddComponent<TweenPosition>().enabled = false;
			Obj("Character", camera);

			// The NGUI root: its camera and panel, the splash, the waves, the loaders.
			GameObject ui = new GameObject("UI");
			ui.SetActive(false);
			GameObject uiCamera = Obj("UICamera", ui);
			Cam(uiCamera, 1).gameObject.AddComponent<UICamera>();
			GameObject uiPanel = Obj("UIPanel", uiCamera);
			uiPanel.AddComponent<UIPanel>();
			uiPanel.AddComponent<TweenPosition>().enabled = false;
			Obj("LevelTop", uiPanel);
			foreach (string name in new[] { "MainText", "Backgrounds", "LevelWave" }) Obj(name, uiPanel);
			GameObject splash = Obj("Splash", uiPanel);
			GameObject splashScreen = Obj("SplashScreen", splash);
			Obj("Loader", splashScreen);
			Button(splashScreen, "StartButton", "StartPressed").GetComponent<UIButtonMessage>().target = ui;
			Obj("BTTWave", uiPanel).AddComponent<UITexture>().height = 700;

			// The board: four anchors around an 8x8 grid that fills the gameplay camera's view.
			GameObject uiRoot = new GameObject("UI Root");
			uiRoot.SetActive(false);
			uiRoot.AddComponent<UIRoot>();
			GameObject board = Obj("Board", uiRoot);
			BoardSizeHandler size = board.AddComponent<BoardSizeHandler>();
			size.WideScreenScale = size.iHDScale = Vector3.one;
			board.AddComponent<TweenPosition>().enabled = false;
			GameObject matrix = Obj("Matrix", board);
			Obj("TopLeft", board).transform.position = new Vector3(-3.5f, 3.5f, 0);
			Obj("TopRight", board).transform.position = new Vector3(4.5f, 3.5f, 0);
			Obj("BottomLeft", board).transform.position = new Vector3(-3.5f, -4.5f, 0);
			Obj("BottomRight", board).transform.position = new Vector3(4.5f, -4.5f, 0);
			UIAtlas atlas = Prefabs.Atlas("ImageAtlas");
			for (int i = 0; i < 64; i++)
				Prefabs.Cell("Cell" + i, atlas).transform.parent = matrix.transform;

			GameObject tutorial = new GameObject("Tutorial");
			tutorial.SetActive(false);

			GameObject audio = new GameObject("AudioHandler");
			audio.SetActive(false);
			AudioHandler audioHandler = audio.AddComponent<AudioHandler>();
			audioHandler.BackVolume = audioHandler.FX_Volume = 0.5f;
			audioHandler.CrossFadeTime = 1f;

			UI = ui; UIPanel = uiPanel; UIRoot = uiRoot; GamePlayCamera = camera;
			BuildGameplay();
			BuildLevelMap();
			BuildMenus();
			BuildServerScreens();
			BuildStore();

			// Scripts: the canvas first, then the board, then the menus.
			uiRoot.AddComponent<CanvasHeightHandler>();
			GameController gc = uiRoot.AddComponent<GameController>();
			uiRoot.AddComponent<trail_random>();
			gc.BaseBoard = board;
			gc.ImageAtlas = atlas;
			gc.ImageAtlasUpgraded = Prefabs.Atlas("ImageAtlasUpgraded");
			gc.ImageAtlasUpgradedWrapper = Prefabs.Atlas("ImageAtlasUpgradedWrapper");
			gc.ImageAtlasBomb = Prefabs.Atlas("ImageAtlasBomb");
			gc.TransitionAnimationPath = AnimationCurve.Linear(0, 0, 1, 1);
			gc.GamePlayCamera = gamePlayCamera;
			gc.ParticleCamera = camera;
			gc.AudioEffects = audioHandler;
			gc.CandyPrefab = Resources.Load<GameObject>("Candy");
			gc.BoardPanel = board;
			gc.EnableDebugs = false;
			Tutorial pages = tutorial.AddComponent<Tutorial>();
			pages.Pages = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				pages.Pages[i] = Obj("Page" + (i + 1), tutorial);
				Button(pages.Pages[i], "Next", "OnNext");
			}
			GameUI gameUI = ui.AddComponent<GameUI>();
			gameUI.levelMap = LevelMap;
			gameUI.ballonRefrence = Balloon;
			gc.uiRefrence = gameUI;
			ui.AddComponent<Store>();
			ui.AddComponent<Login_FB>();
			ui.AddComponent<api_general>();
			ui.AddComponent<main>();
			ui.AddComponent<Takescreenshot>();
			ui.AddComponent<HandleTimeVariables>();

			// Unity gives a scene script's serialized text fields "", never null.
			foreach (GameObject root in new[] { camera, tutorial, audio, uiRoot, ui })
				foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
					foreach (System.Reflection.FieldInfo f in script.GetType().GetFields())
						if (f.FieldType == typeof(string) && f.GetValue(script) == null && !f.IsStatic) f.SetValue(script, "");
			// Woken in the order the scripts expect: the objects that are looked up first.
			foreach (GameObject go in new[] { camera, tutorial, audio, uiRoot, ui }) go.SetActive(true);
		}
	}
}
