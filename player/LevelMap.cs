// The host's level map: the part of the main scene that the map's scripts find (the map root with
// its camera, the 50 clouds, the player's balloon, the level popup, the top bar's back button), in
// the plainest form.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>GameUI's inspector fields for the map, set as the scene wakes (GameUI is added after the parts are built).</summary>
		/// <summary>"levelMap" (CameraHandler) / "Map" / "Clouds" (CloudsUISettings) with the clouds "level1".."level50"
		/// (bottom to top; MoveBallon's "level"+i), "Sprinkle" and the player's balloon; the map camera and "LevelPopup" beside "Map".</summary>
		static partial void BuildLevelMap()
		{
			GameObject levelMap = Obj("levelMap", UI);
			levelMap.AddComponent<UIPanel>(); // the popup's labels are widgets of a panel (CoinsSepratedByComma reads label.parent)
			GameObject mapCamera = Obj("MapCamera", levelMap);
			Camera cam = mapCamera.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 1;
			mapCamera.AddComponent<TweenPosition>().enabled = false; // the first visit's intro keeps it (CloudsUISettings.cs:175)
			CameraHandler handler = levelMap.AddComponent<CameraHandler>();
			handler.mCamera = cam;
			handler.XMin = -500; handler.XMax = 500;
			handler.YMin = 0; handler.YMax = 10000;
			handler.orthoMin = 0.5f; handler.orthoMax = 1.5f;

			GameObject clouds = Obj("Clouds", Obj("Map", levelMap));
			for (int i = 0; i < 50; i++)
			{
				GameObject cloud = Button(clouds, "level" + (i + 1), "OnLevelSelected");
				cloud.GetComponent<UIButtonMessage>().target = clouds;
				cloud.tag = "Clouds";
				cloud.transform.localPosition = new Vector3(0, 200 * (i + 1), 0);
				for (int c = 1; c <= 3; c++) Obj("Cloud" + c, cloud).AddComponent<UISprite>();
				Obj("Label", Obj("Balloon", cloud));
				GameObject number = Obj("Number", cloud);
				number.AddComponent<UITexture>();
				Obj("Label", number).AddComponent<UILabel>().text = (i + 1).ToString();
				cloud.AddComponent<LevelMapSelectionAnimationHandler>();
			}
			Obj("Sprinkle", clouds);
			GameObject balloon = Obj("MyBalloon", clouds);
			MoveBallon move = balloon.AddComponent<MoveBallon>();

			GameObject popup = Obj("LevelPopup", levelMap);
			popup.SetActive(false);
			CloudsUISettings settings = clouds.AddComponent<CloudsUISettings>();
			settings.Clouds = new GameObject[0]; // an empty list in the inspector: the clouds are found by their tag
			settings.mCamera = cam;
			settings.refrence = move;
			settings.MyBalloon = balloon;
			settings._levelMapParent = levelMap;
			settings.levelPopup = popup;
			settings.levelLabel = Obj("LevelLabel", popup).AddComponent<UILabel>();
			settings.targetValue = Obj("TargetValue", popup).AddComponent<UILabel>();
			settings.targetTime = Obj("TargetTime", popup).AddComponent<UILabel>();
			Button(popup, "Close", "ClosePopup").GetComponent<UIButtonMessage>().target = clouds;
			Button(popup, "Play", "PlayLevel").GetComponent<UIButtonMessage>().target = clouds;
			settings.OpeningCurve = settings.ClosingCurve = AnimationCurve.Linear(0, 0, 1, 1);
			settings.CloudOpeningCurve = settings.CloudClosingCurve = AnimationCurve.Linear(0, 0, 1, 1);
			settings.MinCloudLocalPos = new Vector2(-60, -30);
			settings.MaxCloudLocalPos = new Vector2(60, 30);
			settings.TargetCloudScale = Vector3.one;
			settings.CloudLockedStateColor = Color.gray;

			LevelMap = levelMap;
			Balloon = move;
			// Map units are NGUI pixels of a 1024-high screen (CameraHandler's 1024), seen whole by a camera of size 1.
			levelMap.transform.localScale = Vector3.one * (2f / 1024);
			// The top bar's back button, shown while the map is open.
			Button(UIPanel.transform.Find("LevelTop").gameObject, "Back", "LevelMapBackButtonPressed").GetComponent<UIButtonMessage>().target = UI;
		}
	}
}
