// Jobs against the server stand-in: choosing a hospital, Facebook login and logout, the leaderboard,
// the store's counts reaching the server (a power-up's time in any region), the update notice, the
// forced logout on a bad token.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Game.Tests
{
	public class ServerTests
	{
		/// <summary>
		/// Tutorial done and 700 coins, but no token or hospital, so the game starts as a new guest
		/// at the splash.
		/// </summary>
		const string Splash = "{\"int\":{\"TutorialDone\":1,\"TotalCoins\":700}}";
		/// <summary>
		/// Reaches the hospital screen and picks state entry 3 and hospital entry 4. The tests
		/// confirm Texas and hospital id 4.
		/// </summary>
		static readonly string[] ChooseTexas = { "button StartPressed", "button cross", "wait 4", "button OpenStateList", "click 3", "button OpenHospitalList", "click 4" };

		/// <summary>
		/// Takes the text after `"key": ` up to the next comma or newline. The saved file must use
		/// that spacing. Strings keep their quotes, so 700 comes back as `700` and an empty token
		/// as `""`.
		/// </summary>
		static string Saved(string prefs, string key) { return prefs.Split("\"" + key + "\": ")[1].Split(',', '\n')[0]; }

		/// <summary>A returning player with that token, up to level 3 (a timer level) on the map, and the given whole numbers.</summary>
		static string Returning(string token, string ints = "")
		{
			// The ints are pasted in as they are, so a non-empty value must start with a comma.
			return "{\"int\":{\"TutorialDone\":1,\"hospital_id\":1,\"LEVELCLEARED\":3,\"ANIMATIONPLAYED\":1,\"FirstAnimationPlayed\":1" + ints + "},\"string\":{\"accessToken\":\"" + token + "\"}}";
		}

		[Fact]
		public void AGuestChoosesAHospitalAndRegistersAndLaterChangesItWithTheSavedToken()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Splash))
			{
				// Screen 8 is the Facebook prompt from `Alert`, and `yes` goes on as a guest.
				List<string> s = play.Run(ChooseTexas.Concat(new[] { "button Alert", "button yes", "wait 4" }).ToArray());
				Assert.Contains("\"This game benefits children's hospitals", s[1]);
				Assert.Contains("panel: ChooseHospital", s[3]);
				Assert.Contains("Background \"SKIP\"", s[3]);
				Assert.Contains("Label \"Texas\"", s[4]);
				Assert.Contains("Label \"Texas\"", s[5]);
				Assert.Contains("Label \"Gulf Shore Pediatric Hospital\"", s[7]);
				Assert.Contains("\"To see yourself on the Leaderboard, Login via Facebook\"", s[8]);
				Assert.Contains("panel: Home", s[10]);
				// `Single` also proves the guest was registered only once.
				string registered = server.Received.Single(r => r.StartsWith("device_token_login?"));
				Assert.Contains("hospital_id=4", registered);
				// `Trim` removes the quotes that `Saved` leaves on strings.
				string token = Saved(File.ReadAllText(play.Prefs), "accessToken").Trim('"');
				Assert.NotEqual("", token);

				// This second run is a new process on the same prefs, so the token comes only from
				// the saved file.
				s = play.Run("button OnSettingPressed", "wait 3", "button LoginLogoutButtonPressed", "wait 3",
					"button OpenStateList", "click 1", "button OpenHospitalList", "click 2", "button Alert", "button yes", "wait 4");
				// The hospital screen reopens on the hospital chosen before.
				Assert.Contains("Label \"Gulf Shore Pediatric Hospital\"", s[4]);
				Assert.Contains("panel: Home", s[11]);
				// Changing the hospital must reuse the saved token rather than register again.
				Assert.Contains("change_hospital?access_token=" + token + "&hospital_id=2", server.Received);
				Assert.Single(server.Received, r => r.StartsWith("device_token_login?"));
			}
		}

		[Fact]
		public void NextAsksForWhatIsNotChosenAndTheHospitalListWaitsForAState()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Splash))
			{
				// Screens 4, 6 and 10 come from `Alert` with nothing chosen, the hospital list
				// with no state, and `Alert` with only a state.
				List<string> s = play.Run("button StartPressed", "button cross", "wait 4", "button Alert", "button cross",
					"button OpenHospitalList", "button cross", "button OpenStateList", "click 5", "button Alert");
				Assert.Contains("\"Please Choose your State/Province and Hospital.\"", s[4]);
				Assert.Contains("panel: ChooseHospital", s[5]);
				Assert.Contains("\"Choose your State/Province first.\"", s[6]);
				Assert.Contains("\"Please Choose your Hospital first.\"", s[10]);
				// None of these prompts may register the player.
				Assert.DoesNotContain(server.Received, r => r.StartsWith("device_token_login"));
			}
		}

		[Fact]
		public void TheFacebookPromptsBackKeyGoesOnAsAGuestAndItsCrossLogsIn()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			{
				// The back key on the Facebook prompt goes on as a guest.
				using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Splash))
					Assert.Contains("panel: Home", play.Run(ChooseTexas.Concat(new[] { "button Alert", "key escape", "wait 4" }).ToArray()).Last());
				// Checked between the runs, because both share one server's `Received` list.
				Assert.Single(server.Received, r => r.StartsWith("device_token_login?"));
				// A second fresh player answers the same prompt with its cross, which logs in
				// through Facebook.
				using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Splash))
					Assert.Contains("panel: Home", play.Run(ChooseTexas.Concat(new[] { "button Alert", "button cross", "wait 4" }).ToArray()).Last());
				Assert.Single(server.Received, r => r.StartsWith("fb_login?") && r.Contains("hospital_id=4"));
			}
		}

		[Fact]
		public void FacebookLoginFromTheHospitalScreenSendsThePlayerAndTakesBackTheServersCoinsPointsAndCounts()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Splash))
			{
				// The test user played before on another device: the server keeps their coins and counts.
				Play.Player(server, "fb_id=100000000000001&fb_name=Test User&coins=4200&points=1500&boost_bomb=3");
				// `login` on the hospital screen logs in straight away. Screen 5 is Home after the
				// wait.
				List<string> s = play.Run("button StartPressed", "button cross", "wait 4", "button login", "wait 4");
				Assert.Contains("panel: Home", s[5]);
				string sent = server.Received.Last();
				Assert.StartsWith("fb_login?", sent);
				// The name and email arrive form-encoded: a space becomes "+" and "@" becomes
				// "%40".
				Assert.Contains("fb_name=Test+User&fb_email=test.user%40example.com", sent);
				// The local 700 coins are sent, but the saved values below come from the server's
				// reply.
				Assert.Contains("coins=700", sent);
				string prefs = File.ReadAllText(play.Prefs);
				Assert.Equal(new[] { "4200", "1500", "3" }, new[] { Saved(prefs, "TotalCoins"), Saved(prefs, "TotalScore"), Saved(prefs, "BoostBomb") });
			}
		}

		[Fact]
		public void AFacebookLoginWithNoPowerUpOnTheServerLeavesOneToEquip()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Splash))
				Assert.Contains("Power \"PowerUp Equip\"", play.Last("button StartPressed", "button cross", "wait 4", "button login", "wait 4",
					"button Play", "wait 11", "click level1", "button Play", "wait 3"));
		}

		[Fact]
		public void AReturningGuestKeepsTheLevelsTheServerHasCleared()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Splash))
			{
				// Registered before from this device, whose id the engine stand-in makes of where its prefs live.
				string device = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(play.Prefs)))).ToLowerInvariant();
				// That device is registered as having cleared level 3.
				Play.Player(server, "device_token=" + device + "&level=3&points=5000");
				play.Run(ChooseTexas.Concat(new[] { "button Alert", "button yes", "wait 4" }).ToArray());
				// The guest's registration reply sets the cleared level, which the splash prefs
				// did not have.
				Assert.Equal("3", Saved(File.ReadAllText(play.Prefs), "LEVELCLEARED"));
			}
		}

		[Fact]
		public void LogoutFromSettingsTellsTheServerWipesTheSavedDataAndGoesBackToTheSplash()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Returning("x")))
			{
				// Logout is offered once logged in with Facebook (here from settings' login button), within one run.
				List<string> s = play.Run("button OnSettingPressed", "wait 3", "button LoginLogoutButtonPressed", "wait 3", "button login", "wait 4",
					"button OnSettingPressed", "wait 3", "button LoginLogoutButtonPressed", "wait 1", "button cross_btn");
				Assert.Contains("panel: Home", s[6]);
				Assert.Contains("LogoutButton", s[8]);
				Assert.Contains("\"Logout Successfully Done\"", s[10]);
				Assert.Contains("panel: Splash", s[11]);
				// Exactly one logout is sent, and its token is what follows "access_token=".
				string token = server.Received.Single(r => r.StartsWith("logout?")).Substring("logout?access_token=".Length);
				Assert.NotEqual("x", token);
				Assert.NotEqual("", token);
				string prefs = File.ReadAllText(play.Prefs);
				// The wipe empties the token and zeroes the coins and the tutorial flag.
				Assert.Equal(new[] { "\"\"", "0", "0" }, new[] { Saved(prefs, "accessToken"), Saved(prefs, "TotalCoins"), Saved(prefs, "TutorialDone") });
			}
		}

		[Fact]
		public void TheLeaderboardListsTheServersTopTenOfHospitalsAndOfPlayersWithCommas()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			{
				// The player's own entry belongs to hospital 1.
				string me = Play.Player(server, "device_token=me&hospital_id=1");
				// Eleven other players score 1000 to 11000. Their hospital is i % 3 + 2, so i=1
				// goes to 3, i=2 to 4 and i=3 to 2.
				for (int i = 1; i <= 11; i++) Play.Post(server, "update_points", "points=" + i * 1000 + "&access_token=" + Play.Player(server, "device_token=p" + i + "&hospital_id=" + (i % 3 + 2)));
				Play.Post(server, "update_points", "points=500&access_token=" + me);
				using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Returning(me)))
				{
					// Screen 2 is the hospital board after opening, screen 3 the global board, and
					// screen 4 the hospital board again.
					List<string> s = play.Run("button OnLeaderBoardPressed", "wait 3", "button OnGlobal_LeaderBoardPressed", "button OnHospital_LeaderBoardPressed");
					// Searching only from the scroll's name keeps the labels above the list out of
					// the matches.
					string hospitals = s[2].Substring(s[2].IndexOf("Hospital_Scroll"));
					Assert.Contains("[OptionsHospitalWise-BIG]", s[2]);
					// Hospital 4 has 2+5+8+11 thousand points, 3 has 1+4+7+10, 2 has 3+6+9, 1 the player's 500.
					int[] order = new[] { "\"1.\"", "Gulf Shore", "\"2.\"", "Lone Prairie", "Bayside", "\"4.\"", "North Valley" }.Select(t => hospitals.IndexOf(t)).ToArray();
					// Each label must be found, and each must come after the one before it.
					Assert.Equal(order.OrderBy(i => i), order);
					Assert.DoesNotContain(-1, order);
					// Hospital 4's total of 26000 is shown with a thousands comma.
					Assert.Contains("Points \"26,000\"", hospitals);
					Assert.Contains("Points \"500\"", hospitals);
					string players = s[3].Substring(s[3].IndexOf("Global_Scroll"));
					// In the server's guest names, Guest 12 is the 11000-point player and Guest 3
					// the tenth place.
					Assert.True(players.IndexOf("\"Guest 12\"") < players.IndexOf("\"Guest 11\"") && players.IndexOf("\"Guest 11\"") < players.IndexOf("\"Guest 3\""));
					Assert.Contains("Number \"10.\"", players);
					// The two lowest entries, 1000 and the player's own 500, fall outside the top
					// ten.
					Assert.DoesNotContain("\"Guest 2\"", players);
					Assert.DoesNotContain("\"Guest 1\"", players);
					Assert.Contains("Points \"11,000\"", players);
					Assert.Contains("North Valley", s[4]);
				}
			}
		}

		[Fact]
		public void CoinsAndCountsReachTheServerOnLeavingTheStoreAfterAPowerUpInPlayAndAfterALevel()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			{
				string me = Play.Player(server, "device_token=me&hospital_id=1");
				using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Returning(me, ",\"TotalCoins\":5000,\"BoostBomb\":2,\"PowerUpMultiplier\":1")))
				{
					// Level 3 is a timer level: left alone, it ends failed after its 62 seconds.
					List<string> s = play.Run("button OnStorePressed", "wait 3", "button OnSettingBack", "wait 3", "button ActivateLevelMapPanel", "wait 3",
						"click level3", "button Play", "wait 3", "button PowerEquippedPressed", "button MultiplierPowerUpPressed", "wait 70");
					Assert.Contains("panel: Store", s[2]);
					Assert.Contains("panel: Home", s[4]);
					Assert.Contains("panel: GameFailed", s[12]);
					// Keeps the update_power_up, update_powers and update_points posts, without
					// the update_popup one.
					string[] got = server.Received.Where(r => r.StartsWith("update_p") && !r.StartsWith("update_popup")).ToArray();
					Assert.Equal(new[] { "update_power_up", "update_powers", "update_power_up", "update_points" }, got.Select(r => r.Split('?')[0]));
					// Leaving the store sends every saved count, with the multiplier still at 1.
					Assert.Contains("access_token=" + me + "&coins=5000&power_up_bigger_blast=0&power_up_freeze_time=0&power_up_multiplier=1&boost_bigger_blast=0&boost_freeze_time=0&boost_bomb=2", got[1]);
					Assert.Contains("power_name=power_up_multiplier&", got[2]);
					// After the level, the multiplier used in play is 0, and the failed level
					// reports 0 points.
					Assert.Contains("access_token=" + me + "&points=0&level=3&coins=5000&power_up_bigger_blast=0&power_up_freeze_time=0&power_up_multiplier=0", got[3]);
				}
			}
		}

		[Fact]
		public void TheServersUpdateNoticeShowsAtStartAndAForcedOneQuitsTheGame()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			{
				// Each new run reads the notice from the server at start.
				server.UpdateText = "Version 1.0.3 is out";
				using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Returning("x")))
				{
					// Screen 1 shows the notice after a second, and its cross goes on to Home.
					List<string> s = play.Run("wait 1", "button cross");
					Assert.Contains("\"Version 1.0.3 is out\"", s[1]);
					Assert.Contains("panel: Home", s[2]);
				}
				server.UpdateText = "Version 2.0 is needed";
				server.UpdateForced = true;
				// A forced notice quits even from the splash start.
				using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Splash))
				{
					List<string> s = play.Run("wait 1", "button cross");
					Assert.Contains("\"Version 2.0 is needed\"", s[1]);
					Assert.Contains("The game has quit.", s[2]);
				}
			}
		}

		[Fact]
		public void AReplyWithFlagZeroLogsThePlayerOutWithInvalidAccessToken()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			{
				using (Play play = new Play { ServerUrl = server.BaseUrl }.Saved(Returning("unknown")))
				{
					// The server does not know "unknown". Screen 2 is the message, and screen 4
					// follows its cross.
					List<string> s = play.Run("button OnLeaderBoardPressed", "wait 2", "button cross_btn", "wait 1");
					Assert.Contains("\"Invalid Access Token. Select Hospital Again.\"", s[2]);
					Assert.Contains("logout?access_token=unknown", server.Received);
					// The saved token is emptied, and the next screen is the tutorial.
					Assert.Equal("\"\"", Saved(File.ReadAllText(play.Prefs), "accessToken"));
					Assert.Contains("panel: Tutorial", s[4]);
				}
			}
		}
	}

	/// <summary>The server's screens after a level won, and a region's dates: run in this process through the host.</summary>
	[Collection("in process")]
	public class ServerTestsInProcess : InProcessGame
	{
		[Fact]
		public void APowerUpsTimeReachesTheServerAsYearMonthDayWhateverTheRegion()
		{
			// `CurrentCulture` is per thread, so it is restored in `finally` for the tests that
			// run after this one.
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				// German writes dates as day.month.year, so a culture-formatted date would not
				// match.
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				using (GameServer.Server server = GameServer.Server.Start(0))
				{
					Url = server.BaseUrl;
					// With level 2 cleared, level 3 is open. The ints start with a comma because
					// they are appended.
					Boot(Returning(",\"LEVELCLEARED\":2,\"ANIMATIONPLAYED\":1,\"FirstAnimationPlayed\":1,\"PowerUpMultiplier\":1", "", Play.Player(server, "device_token=me&hospital_id=1")),
						Level(3).Concat(new[] { "button PowerEquippedPressed", "button MultiplierPowerUpPressed", "wait 2" }).ToArray());
					// The date leads the value, and the "+" is the form-encoded space before the
					// time.
					Assert.Contains("power_time=" + DateTime.Now.ToString("yyyy-MM-dd") + "+", server.Received.Single(r => r.StartsWith("update_power_up?")));
				}
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void SharingFromTheWinPanelLogsInFirstThenPostsOnce()
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			{
				Url = server.BaseUrl;
				// The win panel offers Facebook sharing to a guest.
				Assert.Contains("Facebook", WinLevel3("", Play.Player(server, "device_token=me&hospital_id=1")));
				Run("button ShareOnFacebook");
				Assert.Contains("\"Successfully Shared!\"", Run("wait 3"));
				// Sharing logged in through Facebook exactly once.
				Assert.Single(server.Received, r => r.StartsWith("fb_login?"));
				string shared = Run("button cross");
				Assert.Contains("panel: GameWin", shared);
				Assert.DoesNotContain("Facebook", shared);
				// After sharing, the button is gone, so pressing it reports that no such button
				// exists.
				Assert.Contains("no button ShareOnFacebook", Run("button ShareOnFacebook"));
			}
		}
	}
}
