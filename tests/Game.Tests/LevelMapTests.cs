// Jobs: the level map (open it from Home, back to Home, pan and zoom, pick a level and play it,
// come back to it after a win, the first visit's intro); rules: clouds locked past the levels
// cleared, the popup's goal for moves and timer levels, the camera opening on the balloon and
// springing back inside its bounds at its own depth.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelMapTests
	{
		internal const string Open = "button ActivateLevelMapPanel", Balloon = " Balloon\n"; // a cloud's own balloon: unlocked

		/// <summary>Saved progress: levels cleared, the balloon's move shown (1) or not yet (0), the intro played.</summary>
		static Play Progress(int cleared, int animationPlayed)
		{
			return new Play().Returning("\"LEVELCLEARED\":" + cleared + ",\"ANIMATIONPLAYED\":" + animationPlayed + ",\"FirstAnimationPlayed\":1");
		}

		/// <summary>Cloud "levelN" and what it shows under it.</summary>
		internal static string Cloud(string screen, int n)
		{
			return Regex.Match(screen, "\n {8}level" + n + "\n( {10,}.*\n)*").Value;
		}

		[Fact]
		public void TheMapOpensFromHomeWithTheCloudsUnlockedUpToTheNextLevelAndBackOrTheBackKeyReturnHome()
		{
			using (Play play = Progress(3, 1))
			{
				List<string> s = play.Run(Open, "wait 3", "click level5", "click LevelTop/Back", "wait 3", Open, "wait 3", "key escape", "wait 3");
				Assert.Contains("panel: levelMap", s[2]);
				for (int n = 1; n <= 4; n++) Assert.Contains(Balloon, Cloud(s[2], n));
				Assert.Contains("MyBalloon", Cloud(s[2], 4));
				Assert.DoesNotContain(Balloon, Cloud(s[2], 5));
				Assert.DoesNotContain("LevelPopup", s[3]);
				Assert.Contains("panel: Home", s[5]);
				Assert.DoesNotContain("levelMap", s[5]);
				Assert.Contains("panel: levelMap", s[7]);
				Assert.Contains("panel: Home", s[9]);
			}
		}

		[Fact]
		public void AnUnlockedLevelsPopupShowsItsGoalForTimeOrMovesClosesAndPlayStartsTheLevel()
		{
			using (Play play = Progress(3, 1))
			{
				List<string> s = play.Run(Open, "wait 3", "click level3", "button Close", "wait 1", "click level4", "key escape", "wait 1",
					"click level4", "button Play", "wait 3");
				Assert.Contains("panel: LevelPopup", s[3]);
				Assert.Contains("LevelLabel \"LEVEL 3\"\n      TargetValue \"1,500\"\n      TargetTime \"in 62 Seconds!\"", s[3]);
				Assert.Contains("panel: levelMap", s[5]);
				Assert.DoesNotContain("LevelPopup", s[5]);
				Assert.Contains("LevelLabel \"LEVEL 4\"\n      TargetValue \"1,750\"\n      TargetTime \"in 49 Moves!\"", s[6]);
				Assert.DoesNotContain("LevelPopup", s[8]);
				Assert.Contains("panel: GameUI", s[11]);
				Assert.Contains("TargetScore\n        Label \"1,750\"", s[11]);
				Assert.Contains("Time \"Moves Left\"\n        Value \"49\"", s[11]);
				Assert.DoesNotContain("levelMap", s[11]);
			}
		}

		[Fact]
		public void TheFirstVisitPansToTheBalloonAndUnlocksLevelOneOnceOnly()
		{
			using (Play play = new Play().Returning())
			{
				List<string> s = play.Run(Open, "wait 3", "wait 8");
				Assert.DoesNotContain(Balloon, Cloud(s[2], 1));
				Assert.DoesNotContain("LevelTop", s[2]);
				Assert.Contains("MyBalloon", Cloud(s[3], 1));
				Assert.Contains("LevelTop", s[3]);
				Assert.Contains("panel: LevelPopup", play.Run(Open, "wait 3", "click level1")[3]);
			}
		}
	}

	/// <summary>The map after a level won in play: run in this process through the host.</summary>
	[Collection("in process")]
	public class LevelMapAfterAWinTests : InProcessGame
	{
		[Fact]
		public void ContinuingAfterAWinOpensTheMapAndMovesTheBalloonOnToTheNewlyUnlockedCloud()
		{
			WinLevel3();
			Run("button ContinueButton");
			string opened = Run("wait 2"), moved = Run("wait 5");
			Assert.Contains("panel: levelMap", opened);
			Assert.DoesNotContain(LevelMapTests.Balloon, LevelMapTests.Cloud(opened, 4));
			Assert.Contains("MyBalloon", LevelMapTests.Cloud(moved, 4));
			Assert.Contains(LevelMapTests.Balloon, LevelMapTests.Cloud(moved, 4));
			Assert.DoesNotContain(LevelMapTests.Balloon, LevelMapTests.Cloud(moved, 5));
			Assert.Contains("LevelTop", moved);
			Assert.Contains("\"ANIMATIONPLAYED\": 1", File.ReadAllText(prefs));
		}
	}

	/// <summary>The map camera, whose place and zoom the screen does not show: run in this process through the host.</summary>
	[Collection("in process")]
	public class LevelMapCameraTests : InProcessGame
	{
		Camera map;

		public LevelMapCameraTests()
		{
			Boot("{\"int\":{\"TutorialDone\":1,\"hospital_id\":1,\"LEVELCLEARED\":3,\"ANIMATIONPLAYED\":1,\"FirstAnimationPlayed\":1},\"string\":{\"accessToken\":\"token-1\"}}", "button ActivateLevelMapPanel", "wait 3");
			map = GameObject.Find("MapCamera").camera;
		}

		static float[] Round(Vector3 p) { return new[] { (float)Math.Round(p.x, 1), (float)Math.Round(p.y, 1) }; }

		Vector3 After(params string[] commands)
		{
			foreach (string c in commands) Host.Run(c);
			return map.transform.localPosition;
		}

		[Fact]
		public void OneFingerPansTheMapAndTwoFingersZoomItWhileAPickedLevelZoomsBackOut()
		{
			Vector3 start = map.transform.localPosition;
			Assert.InRange(start.y, 700, 900); // on the balloon, at level 4's cloud
			Vector3 panned = After("drag 0 -200", "wait 2");
			Assert.True(panned.y > start.y + 200);
			Assert.Equal(start.x, panned.x, 1);
			// Lifting the fingers settles the zoom between 0.7 and 1.1.
			Host.Run("pinch 0.5");
			Assert.Equal(1.1f, map.orthographicSize, 1);
			Host.Run("pinch 2");
			Assert.Equal(0.7f, map.orthographicSize, 1);
			Host.Run("click level4");
			Assert.InRange(map.orthographicSize, 0.98f, 1.02f);
			Assert.Contains("panel: LevelPopup", Host.Run("wait 0.5"));
		}

		[Fact]
		public void TheBalloonStaysOnTheCloudOfTheNextLevel()
		{
			After("wait 3");
			Assert.InRange((GameObject.Find("MyBalloon").transform.position - GameObject.Find("level4").transform.position).magnitude, 0, 0.05f);
		}

		[Fact]
		public void PastEachBoundTheCameraSpringsBackToItAtItsOwnDepth()
		{
			map.transform.localPosition = new Vector3(map.transform.localPosition.x, map.transform.localPosition.y, -10);  // as a scene may place it
			Vector3 p = After("drag 0 -30000");
			Assert.True(p.y > 10000);
			Assert.Equal(new[] { Round(p)[0], 10000 }, Round(After("wait 2")));
			Assert.True(After("drag 30000 -30000").x < -500);
			Assert.Equal(new[] { -500f, 10000 }, Round(After("wait 2")));
			Assert.Equal(new[] { 500f, 0 }, Round(After("drag -60000 60000", "wait 2")));
			Assert.Equal(-10, map.transform.localPosition.z);
		}
	}

	/// <summary>The map camera as the map opens: run in this process through the host.</summary>
	[Collection("in process")]
	public class LevelMapOpeningTests : InProcessGame
	{
		[Theory]
		[InlineData(3)]
		[InlineData(0)]  // the intro seen, no level cleared yet
		public void TheMapOpensWithTheCameraOnTheBalloon(int cleared)
		{
			Boot(Returning(",\"LEVELCLEARED\":" + cleared + ",\"ANIMATIONPLAYED\":1,\"FirstAnimationPlayed\":1"), "button ActivateLevelMapPanel");
			Transform map = Host.Find("MapCamera").transform;
			for (int i = 0; i < 600 && !map.gameObject.activeInHierarchy; i++) EngineHost.Step();
			Vector3 balloon = map.parent.InverseTransformPoint(GameObject.Find("MyBalloon").transform.position);
			Assert.InRange(((Vector2)(balloon - map.localPosition)).magnitude, 0, 0.05f);
		}
	}
}
