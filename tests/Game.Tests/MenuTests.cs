// Jobs: Home's menus (settings, credits, tutorial again, badges, the prize wheel, the links, the
// screenshot) and the analytics; rules: the wheel's prize per segment, its daily lock and countdown,
// the credits roll, the panel change's wave.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Every test starts a separate game process from a fresh prefs file. In each `Run` result,
	/// index 0 is the start screen and index i is the screen after the i-th command, which is how
	/// the `s[...]` indices below line up with the commands.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// Prefs keys for the five boosts and the three power-ups, used to add up what a wheel
		/// prize granted.
		/// </summary>
		static readonly string[] Boosts = { "BoostBiggerBlast", "BoostFreezeTime", "BoostMultiplier", "BoostBomb", "BoostIllegalSwipe" };
		static readonly string[] PowerUps = { "PowerUpBiggerBlast", "PowerUpFreezeTime", "PowerUpMultiplier" };

		/// <summary>A whole number the run saved (0 if none).</summary>
		static int Saved(Play play, string key)
		{
			// Reads the run's prefs file after the process has quit. Keys missing from the "int"
			// object count as 0, but a file with no "int" object makes `GetProperty` throw.
			using (JsonDocument d = JsonDocument.Parse(File.ReadAllText(play.Prefs)))
				return d.RootElement.GetProperty("int").TryGetProperty(key, out JsonElement v) ? v.GetInt32() : 0;
		}

		/// <summary>A returning player whose wheel was turned that many hours ago.</summary>
		static string TurnedAgo(double hours)
		{
			// The turn time is written with `DateTime`'s default `ToString`, so it follows the
			// current culture's format, not the invariant one.
			return "{\"int\":{\"TutorialDone\":1,\"hospital_id\":1},\"string\":{\"accessToken\":\"token-1\",\"PreviousWheelPlayedTime\":\"" + DateTime.Now.AddHours(-hours) + "\"}}";
		}

		[Fact]
		public void TheWheelSpinsStopsGrantsASavedPrizeAndThenWaitsADay()
		{
			// `Returning()` gives a player with no wheel time saved, so the wheel opens unlocked.
			using (Play play = new Play().Returning())
			{
				// Screens: 2 is the opened wheel, 3 is just after the turn, 4 is the prize after
				// 15 s, 6 is Home after claiming, and 8 is the wheel reopened.
				List<string> s = play.Run("button OnWheelPressed", "wait 3", "button TurnButton", "wait 15", "button ClaimPrize", "wait 3", "button OnWheelPressed", "wait 3");
				Assert.Contains("panel: Wheel", s[2]);
				Assert.Contains("TurnButton", s[2]);
				Assert.DoesNotContain("TimerLabel", s[2]);
				// Only the part from "panel:" on is searched, so text earlier in the screen output
				// cannot match.
				Assert.DoesNotContain("TurnButton", s[3].Substring(s[3].IndexOf("panel:")));
				Assert.Contains("panel: WheelPrize", s[4]);
				Assert.Contains("PrizeName [Icon", s[4]);
				Assert.Contains("panel: Home", s[6]);
				// The turn happened about 18 s of game time earlier, so the 24-hour lock shows
				// 23:59 and some seconds.
				Assert.Matches("TimerLabel \"Come back after 23:59:[0-5][0-9]\"", s[8]);
				Assert.Contains("BackButton", s[8]);
				Assert.DoesNotContain("TurnButton", s[8]);
				// A prize is either coins or at least one boost or power-up, so one of these saved
				// counts must have risen from zero.
				Assert.True(Saved(play, "TotalCoins") > 0 || Boosts.Concat(PowerUps).Any(k => Saved(play, k) > 0));
			}
		}

		[Fact]
		public void EachSegmentGivesItsOwnPrize()
		{
			// The idle wheel turns 60 degrees (one segment) in 0.6 s, so six later turns stop on the six segments.
			Dictionary<string, string> got = new Dictionary<string, string>();
			// Starting at 3 s, each wait is 0.6 s longer, so each run stops one segment further
			// on.
			foreach (string wait in new[] { "3", "3.6", "4.2", "4.8", "5.4", "6" })
				using (Play play = new Play().Returning("\"TotalCoins\":1000"))
				{
					// Screen 4 is the one after "wait 15", where the prize panel shows its icon
					// name in brackets.
					string prize = Regex.Match(play.Run("button OnWheelPressed", "wait " + wait, "button TurnButton", "wait 15")[4], @"PrizeName \[(\w+)\]").Groups[1].Value;
					// The value is "coins gained, sorted boost counts, power-up total". Sorting
					// makes a boost prize compare equal whichever boost it picked. `Add` throws on
					// a repeated prize name, so the six stops must give six different prizes.
					got.Add(prize, Saved(play, "TotalCoins") - 1000 + " " + string.Join(",", Boosts.Select(k => Saved(play, k)).OrderBy(n => n)) + " " + PowerUps.Sum(k => Saved(play, k)));
				}
			// For example, the boosts prize grants 5 of a single boost and nothing else.
			Assert.Equal("0 0,0,0,0,5 0", got["IconBoosts"]);
			Assert.Equal("500 0,0,0,0,0 0", got["IconCoinsFiveHundred"]);
			Assert.Equal("200 0,0,0,0,0 0", got["IconCoinsTwoHundred"]);
			Assert.Equal("2000 0,0,0,0,0 0", got["IconCoinsTwoThousand"]);
			// The combo prize gives one of every boost and one power-up in total.
			Assert.Equal("0 1,1,1,1,1 1", got["IconCombo"]);
			Assert.Equal("0 0,0,0,0,0 1", got["IconPowerUp"]);
		}

		[Fact]
		public void TheWheelStaysLockedUntilADayHasPassedSinceItsTurn()
		{
			// Turned 23 hours ago, the 24-hour lock has about one hour left. That shows as
			// 00:59:xx, or 01:00:00 if the label is drawn in the same second.
			using (Play play = new Play().Saved(TurnedAgo(23)))
				Assert.Matches("TimerLabel \"Come back after 0(0:59:[0-5][0-9]|1:00:00)\"", play.Run("button OnWheelPressed", "wait 3")[2]);
			// Past 24 hours, the wheel offers its turn button again and shows no countdown.
			using (Play play = new Play().Saved(TurnedAgo(25)))
			{
				string wheel = play.Run("button OnWheelPressed", "wait 3")[2];
				Assert.Contains("TurnButton", wheel);
				Assert.DoesNotContain("Come back", wheel);
			}
		}

		[Fact]
		public void TheBackKeyLeavesTheStoreAfterATabAndATurnedWheel()
		{
			using (Play play = new Play().Saved(TurnedAgo(1)))
			{
				// Screen 5 is after the escape pressed on the store's boosts tab. Screen 7 is the
				// locked wheel, since it was turned an hour ago, and screen 9 is after escaping
				// from it.
				List<string> s = play.Run("button OnStorePressed", "wait 3", "button OnBoostsPressed", "key escape", "wait 3", "button OnWheelPressed", "wait 3", "key escape", "wait 3");
				Assert.Contains("panel: Home", s[5]);
				Assert.Contains("BackButton", s[7]);
				Assert.Contains("panel: Home", s[9]);
			}
		}

		[Fact]
		public void CreditsOpenFromTheSettingsAndTheBackKeyGivesTheSettingsBack()
		{
			using (Play play = new Play().Returning())
			{
				// Screen 3 is the credits, and screen 4 is after the back key.
				List<string> s = play.Run("button OnSettingPressed", "wait 3", "button OnCreditScreenPressed", "key escape");
				Assert.Contains("panel: Credits", s[3]);
				Assert.Contains("Scroll View", s[3]);
				// The settings' music slider must be gone while the credits show.
				Assert.DoesNotContain("MusicProgressBar", s[3]);
				Assert.Contains("panel: Setting", s[4]);
				Assert.Contains("MusicProgressBar", s[4]);
				Assert.DoesNotContain("Scroll View", s[4]);
			}
		}

		[Fact]
		public void TheTutorialOpensAgainFromTheSettingsAndTheBackKeyClosesIt()
		{
			using (Play play = new Play().Returning())
			{
				// Screens 3, 4 and 5 follow the tutorial's opening, its first Next and the back
				// key.
				List<string> s = play.Run("button OnSettingPressed", "wait 3", "button TutorialPanel", "button Next", "key escape");
				Assert.Contains("panel: Tutorial", s[3]);
				Assert.Contains("Page1", s[3]);
				Assert.Contains("Page2", s[4]);
				Assert.Contains("panel: Setting", s[5]);
				Assert.DoesNotContain("Page2", s[5]);
				// The back key must close the tutorial, not bring up the quit prompt.
				Assert.DoesNotContain("quit the game", s[5]);
			}
		}

		[Fact]
		public void DonateAndMoreInfoOpenTheirAddresses()
		{
			using (Play play = new Play().Returning())
			{
				// Each press is checked through the `OpenURL` line that its own command printed.
				List<string> s = play.Run("button OnDonatePressed", "button OnMoreInfoButtonPressed");
				Assert.Contains("OpenURL: http://share.example/donate", s[1]);
				Assert.Contains("OpenURL: http://charity.example/About", s[2]);
			}
		}

		[Fact]
		public void F9SavesAScreenshotUnderTheNextFreeNumber()
		{
			using (Play play = new Play().Returning())
			{
				// The process runs in the prefs file's folder, so screenshots land there.
				string dir = Path.GetDirectoryName(play.Prefs);
				// Existing screenshots are skipped: the two presses should take the first free
				// number and the one after it.
				int n = 1;
				while (File.Exists(Path.Combine(dir, "screenshot" + n + ".png"))) n++;
				string[] shots = { Path.Combine(dir, "screenshot" + n + ".png"), Path.Combine(dir, "screenshot" + (n + 1) + ".png") };
				try
				{
					play.Run("key F9", "key F9");
					// Both files must start with the PNG signature bytes.
					Assert.All(shots, f => Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(f).Take(4)));
				}
				finally { foreach (string f in shots) File.Delete(f); }
			}
		}
	}

	/// <summary>The menus whose results the screen does not show: slider and toggle values, textures, positions, analytics.</summary>
	[Collection("in process")]
	public class MenuTestsInProcess : InProcessGame
	{
		/// <summary>Starts a returning player with these saved whole numbers and fractions, then runs the commands; returns the last screen.</summary>
		string Start(string ints, string floats, params string[] commands) { return Boot(Returning(ints, floats), commands); }

		[Fact]
		public void TheSettingsSlidersShowAndSetTheVolumesKeptOnLeavingAndTheHintsToggleTurnsHintsOffAndOn()
		{
			// The fractions are saved volumes that the sliders must show on opening.
			Start("", "\"MusicVolume\":0.3,\"FXVolume\":0.7", "button OnSettingPressed", "wait 3");
			UISlider music = GameObject.Find("MusicProgressBar").GetComponent<UISlider>(), effects = GameObject.Find("SettingProgressBar").GetComponent<UISlider>();
			Assert.Equal(new[] { 0.3f, 0.7f }, new[] { music.value, effects.value });
			// Setting a slider's value must update the live volumes at once: music to both the
			// handler and the `IntroMusic` source, effects to the handler.
			music.value = 0.8f;
			effects.value = 0.2f;
			Assert.Equal(new[] { 0.8f, 0.8f, 0.2f }, new[] { AudioHandler.Instance.BackVolume, GameObject.Find("IntroMusic").audio.volume, AudioHandler.Instance.FX_Volume });
			// Each click flips the hints setting, so two clicks return it to on.
			Run("click HintsCheck");
			Assert.False(GameUI.PredictionsOn);
			Run("click HintsCheck");
			Assert.True(GameUI.PredictionsOn);
			Assert.Contains("panel: Home", Run("button OnSettingBack", "wait 3"));
			// The engine's prefs are pointed at this run's file again so the reads below check
			// what leaving the settings kept.
			EngineHost.PrefsPath = prefs;
			Assert.Equal(new[] { 0.8f, 0.2f }, new[] { PlayerPrefs.GetFloat("MusicVolume"), PlayerPrefs.GetFloat("FXVolume") });
		}

		[Fact]
		public void APanelChangeStopsWatchingTheWaveOnceTheWaveHasArrived()
		{
			Start("", "", "button OnSettingPressed", "wait 3", "button OnSettingBack", "wait 3");
			IEnumerable<object> pending = ((System.Collections.IEnumerable)Type.GetType("UnityEngine.World, Stubs")
				.GetField("invokes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Cast<object>();
			// After the back transition and its wait, no pending `checkBTTWave` call may remain.
			Assert.DoesNotContain(pending, i => (string)i.GetType().GetField("name").GetValue(i) == "checkBTTWave");
		}

		[Fact]
		public void TheWheelsCountdownStopsAtZeroWhenTheDayPassesWithTheWheelOpen()
		{
			GameUI.IsGameInProgress = true;  // as the game starts: no level played yet
			// The turn is one day minus two seconds ago, written in the invariant format, so the
			// countdown opens at 00:00:0x.
			string turned = DateTime.Now.AddDays(-1).AddSeconds(2).ToString(CultureInfo.InvariantCulture);
			Assert.Contains("TimerLabel \"Come back after 00:00:0", Boot("{\"int\":{\"TutorialDone\":1,\"hospital_id\":1},\"string\":{\"accessToken\":\"token-1\",\"PreviousWheelPlayedTime\":\"" + turned + "\"}}",
				"button OnWheelPressed", "wait 3"));
			// The lock is measured against the real clock, so the test sleeps real time for the
			// day to pass.
			System.Threading.Thread.Sleep(3500);
			// After the day has passed, the label must read 00:00:00.
			Assert.Contains("TimerLabel \"Come back after 00:00:00\"", Run("wait 2"));
		}

		[Fact]
		public void AtRestThePrizesSegmentIsTheOneUnderThePointer()
		{
			// 15 s after the turn, the wheel has come to rest.
			Start("", "", "button OnWheelPressed", "wait 3", "button TurnButton", "wait 15");
			Vector3 pointer = GameObject.Find("Pointer").transform.position;
			// The wheel segment nearest the pointer, by distance between world positions, is the
			// one it points at.
			Transform nearest = GameObject.Find("WheelElement").transform.Cast<Transform>().OrderBy(t => (t.position - pointer).magnitude).First();
			Assert.Equal(GameObject.Find("UI").GetComponent<GameUI>().prizeName, nearest.name);
		}

		[Fact]
		public void TheCreditsRollUpUntilTheyMeetTheCollider()
		{
			// The credits start rolling as soon as they open.
			Start("", "", "button OnSettingPressed", "wait 3", "button OnCreditScreenPressed");
			Transform roll = GameObject.Find("Scroll View").transform, stop = GameObject.Find("Collider").transform;
			float start = roll.position.y;
			Run("wait 1");
			// After one second the roll must have moved up.
			Assert.True(roll.position.y > start);
			Run("wait 8");
			float end = roll.position.y;
			// Once stopped, the roll's `credits` component is destroyed, and Unity's `==` reports
			// a destroyed component as null.
			Assert.True(roll.GetComponent<credits>() == null);
			// The roll stops 800 units below the collider, within a 0.01 margin on the low side.
			Assert.InRange(stop.position.y - 800 - end, -0.01f, 0f);
			Run("wait 1");
			// A further second must not move it.
			Assert.Equal(end, roll.position.y);
		}

		[Fact]
		public void TheBadgesUpToTheRankReadEarnedAndTheRanksTextureShows()
		{
			// The leading comma is needed because these ints are appended after the saved ones.
			string s = Start(",\"BadgeRank\":3", "", "button OnBadgesPressed", "wait 3");
			Assert.Contains("panel: Badges", s);
			// With rank 3, exactly three badges read "Earned".
			Assert.Equal(3, Regex.Matches(s, "Points \"Earned\"").Count);
			Transform badges = GameObject.Find("UI").transform.Find("UICamera/Badges");
			Assert.Equal("Earned", badges.Find("Grid/3/Points").GetComponent<UILabel>().text);
			// The badge after the rank shows no text.
			Assert.Equal("", badges.Find("Grid/4/Points").GetComponent<UILabel>().text);
			// The options texture is the one named after the rank.
			Assert.Equal("3", badges.Find("Options/Name").GetComponent<UITexture>().mainTexture.name);
		}

		[Fact]
		public void TheAnalyticsSessionStartsAndEndsAndTheMenusLogTheirEvents()
		{
			// Port 0 lets the system pick a free port.
			using (GameServer.Server server = GameServer.Server.Start(0))
			{
				Url = server.BaseUrl;
				// The logged events accumulate across in-process tests, so only the ones added
				// after this count are compared.
				int before = FlurryAgent.Logged.Count;
				Boot(Returning("", "", Play.Player(server, "device_token=menus-test&hospital_id=1")),
					"button OnDonatePressed", "button OnMoreInfoButtonPressed", "button OnWheelPressed", "wait 3", "button TurnButton", "wait 15", "button ClaimPrize", "wait 3",
					"button OnStorePressed", "wait 3", "button OnSettingBack", "wait 3", "button OnLeaderBoardPressed", "wait 3");
				// Resetting the host ends the game, which is where the session-end log line comes
				// from.
				EngineHost.Reset();
				// Only the menu presses that log events appear, in command order. Leaving the
				// settings logs nothing, and "test update" entries are ignored.
				Assert.Equal(new[] { "Donate", "dorlafen_site", "Wheel_Start", "Store_Open", "Leaderboard_Open" }, FlurryAgent.Logged.Skip(before).Where(e => e != "test update"));
				Assert.Matches("(?s)Flurry: onStartSession.*Flurry: onEndSession", log.ToString());
			}
		}
	}
}
