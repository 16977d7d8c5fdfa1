// The level table, saved progress (also across a change of the device's region), and the engine's
// frame loop under the game's own scripts: run in this process, one at a time, each on a fresh
// engine and PlayerPrefs file.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The tests in this collection share the engine host's statics (scenes, prefs path, time
	/// scale, GameData), so none may run beside another.
	/// </summary>
	[CollectionDefinition("in process", DisableParallelization = true)]
	public class InProcess { }

	[Collection("in process")]
	public class CoreTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for every fact, so each test gets its own prefs file, which
		/// Dispose deletes.
		/// </summary>
		readonly string prefs = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + ".json");

		public CoreTests()
		{
			// Reset on entry as well as in Dispose, so scenes or statics left by a test that
			// failed midway cannot leak into this one.
			EngineHost.Reset();
			EngineHost.ClearScenes();
			EngineHost.PrefsPath = prefs;
			// Set back to 1 because the frame-loop test scales time to 0.5.
			Time.timeScale = 1;
		}

		public void Dispose()
		{
			EngineHost.Reset();
			File.Delete(prefs);
		}

		[Fact]
		public void LevelTableGivesEachLevelAndAnEmptyEntryForAnUnknownOne()
		{
			LevelParsing.Init();
			CurrentLevelData first = LevelParsing.LevelParser(1), third = LevelParsing.LevelParser(3);
			Assert.Equal(new object[] { 1, GameType.TYPE.MOVES_LEVEL, 1000, 50 }, new object[] { first.levelNo, first.levelType, first.target, first.moves });
			Assert.Equal(GameType.TYPE.TIMER_LEVEL, third.levelType);
			Assert.True(third.time >= 60);
			// The table ends at 50: level 51 returns an all-zero entry instead of throwing.
			Assert.Equal(50, LevelParsing.LevelParser(50).levelNo);
			CurrentLevelData unknown = LevelParsing.LevelParser(51);
			Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { unknown.levelNo, unknown.target, unknown.moves, unknown.time });
		}

		[Fact]
		public void ProgressIsSavedAndRestoredWithTheDailyFlagsFollowingTheStoredTimes()
		{
			new GameObject("Audio").AddComponent<AudioHandler>();
			GameData.TOTAL_COINS = 1234;
			GameData.LEVEL_CLEARED = 7;
			GameData.hospital_name = "North Valley";
			GameData.Instance.UpdateWheelTime();
			// The power-up time is two days old, while the wheel time was just set. After Init,
			// the wheel flag must hold and the power-up flag must clear.
			GameData.POWERUP_USED_TIME = DateTime.Now.AddDays(-2).ToString();
			GameData.Instance.SaveData();

			// Statics are cleared and the path set again, so the values asserted below can only
			// have come back through Init.
			GameData.TOTAL_COINS = 0; GameData.LEVEL_CLEARED = 0; GameData.hospital_name = "";
			GameData.HAS_TURNED_THE_WHEEL = false; GameData.HAS_USED_THE_POWERUP = true;
			EngineHost.PrefsPath = prefs;
			GameData.Instance.Init();

			Assert.Equal(1234, GameData.TOTAL_COINS);
			Assert.Equal(7, GameData.LEVEL_CLEARED);
			Assert.Equal("North Valley", GameData.hospital_name);
			Assert.True(GameData.HAS_TURNED_THE_WHEEL);
			Assert.False(GameData.HAS_USED_THE_POWERUP);
		}

		[Fact]
		public void ProgressSavedUnderOneRegionIsRestoredUnderAnother()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				new GameObject("Audio").AddComponent<AudioHandler>();
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				GameData.hospital_name = "North Valley";
				GameData.Instance.UpdateWheelTime();
				GameData.Instance.SaveData();

				GameData.hospital_name = ""; GameData.HAS_TURNED_THE_WHEEL = false;
				// The save was written with en-US dates and is read back under de-DE, where day
				// and month order and separators differ.
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				EngineHost.PrefsPath = prefs;
				GameData.Instance.Init();
				Assert.Equal("North Valley", GameData.hospital_name);
				Assert.True(GameData.HAS_TURNED_THE_WHEEL);
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void StartRunsBeforeTheFirstUpdateInvokesFollowScaledTimeAndDestroyWaitsForTheFrameEnd()
		{
			EngineHost.RunSeconds(10);
			GameUI.IsGameInProgress = false;
			GameData.HAS_TURNED_THE_WHEEL = true;
			GameData.WHEEL_TURN_TIME = DateTime.Now.AddDays(-2).ToString();
			HandleTimeVariables daily = new GameObject("Daily").AddComponent<HandleTimeVariables>();
			// Start has run by the first step, and the clock reads about 10 s from the earlier
			// run. The two-day-old turn is only acted on after a further 1.1 s.
			EngineHost.Step();
			Assert.Equal(10f, daily._timeSpan, 1);
			Assert.True(GameData.HAS_TURNED_THE_WHEEL);
			EngineHost.RunSeconds(1.1f);
			Assert.False(GameData.HAS_TURNED_THE_WHEEL);

			GameObject hud = new GameObject("HUD");
			// The HUD is kept inactive until its children and sprite exist, so GamePlayUI finds
			// them when it wakes on activation.
			hud.SetActive(false);
			foreach (string name in new[] { "leftArrow", "rightArrow", "TimeSprite" }) new GameObject(name).transform.parent = hud.transform;
			hud.transform.Find("TimeSprite").gameObject.AddComponent<UISprite>();
			GamePlayUI ui = hud.AddComponent<GamePlayUI>();
			hud.SetActive(true);
			UISprite bar = hud.transform.Find("TimeSprite").GetComponent<UISprite>();
			Time.timeScale = 0.5f;
			ui.StartExtraTimerCalculation();
			// At scale 0.5, three seconds are 1.5 scaled seconds. The bar should have drained 1.5
			// / EXTRA_TIME, give or take 0.1 s.
			EngineHost.RunSeconds(3);
			Assert.InRange(bar.fillAmount, 1 - 1.6f / GameSettings.EXTRA_TIME, 1 - 1.4f / GameSettings.EXTRA_TIME);

			GameObject cell = new GameObject("Cell");
			cell.AddComponent<Rigidbody>();
			cell.AddComponent<DestroyRigidBody>();
			Assert.True(cell.GetComponent<Rigidbody>() != null);
			// Destroy waits for the frame's end: the Rigidbody is still there just after being
			// added and is gone after one step.
			EngineHost.Step();
			Assert.True(cell.GetComponent<Rigidbody>() == null);
		}
	}
}
