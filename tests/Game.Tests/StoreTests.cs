// Jobs: the store (tabs with counts, buying with coins, "Not Enough Coins"), buying a boost from the
// in-game popup, and buying coins through the billing stand-in, unpaid or paid by the test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoreTests
	{
		/// <summary>
		/// These three commands reach the store from Home. Used through Then, s[3] is the store and
		/// the screens of any further commands start at s[4].
		/// </summary>
		static readonly string[] OpenStore = { "wait 3", "button OnStorePressed", "wait 3" };

		static string[] Then(params string[] commands) { return OpenStore.Concat(commands).ToArray(); }

		/// <summary>The store's coins label.</summary>
		static string Coins(string screen) { return Regex.Match(screen, "Coins\\s+Label \"([\\d,]+)\"").Groups[1].Value; }

		/// <summary>The counts that a grid of the screen shows, in order.</summary>
		static string Counts(string screen, string grid)
		{
			// The grid's own line sets an indent, and the lines after it that are indented deeper
			// form its contents. Only labels of bare digits are joined, so a BoostsGrid showing 2,
			// 0, 0, 4, 5 gives "20045". A missing grid gives null, and a grid without such labels
			// gives an empty string.
			Match m = Regex.Match(screen, "\n( *)" + grid + "\n((\\1 .*\n)*)");
			return m.Success ? string.Concat(Regex.Matches(m.Groups[2].Value, "Label \"(\\d+)\"").Select(l => l.Groups[1].Value)) : null;
		}

		[Fact]
		public void TheStoreFromHomeShowsTheCoinsWithCommasAndEachTabItsCounts()
		{
			using (Play play = new Play().Returning("\"TotalCoins\":1234567,\"BoostBomb\":2,\"BoostBiggerBlast\":4,\"BoostIllegalSwipe\":5,\"PowerUpFreezeTime\":3"))
			{
				List<string> s = play.Run(Then("button OnBoostsPressed", "button OnPowerUpsPressed", "button OnCombosPressed", "button OnCoinsPressed"));
				Assert.Contains("panel: Store", s[3]);
				Assert.Equal("1,234,567", Coins(s[3]));
				// The saved BoostBomb 2, BoostBiggerBlast 4 and BoostIllegalSwipe 5 land in the
				// first, fourth and fifth cells.
				Assert.Equal("20045", Counts(s[4], "BoostsGrid"));
				Assert.Equal("030", Counts(s[5], "PowerUpsGrid"));
				Assert.Null(Counts(s[5], "BoostsGrid"));
				Assert.Contains("CombosGrid", s[6]);
				Assert.Contains("[OptionsBigCoins-BIG]", s[7]);
				// The coins tab has a grid but no bare-digit label in it, so Counts gives an empty
				// string rather than null.
				Assert.Equal("", Counts(s[7], "CoinsGrid"));
			}
		}

		[Fact]
		public void EachItemTakesTheCostItsHandlerChecksAndGrantsItsCountsWhichARestartKeeps()
		{
			// Bomb is the count that the bigger-blast button in play spends (grid 1), BiggerBlast the
			// one the special-blast button spends (grid 4); a combo is one boost each and a power-up.
			var items = new[]
			{
				new[] { "Buy_Bomb", "28,000", "10000", "000" }, new[] { "Buy_BiggerBlast", "26,000", "10010", "000" },
				new[] { "Buy_Timer", "23,000", "11010", "000" }, new[] { "Buy_Multiplier", "20,000", "11110", "000" },
				new[] { "Buy_Swipe", "17,000", "11111", "000" }, new[] { "BlastPowerUp", "15,000", "11111", "100" },
				new[] { "TimerPowerUp", "12,000", "11111", "110" }, new[] { "MultiplierPowerUp", "9,000", "11111", "111" },
				new[] { "BoostPlusMultiplier", "6,000", "22222", "112" }, new[] { "BoostPlusTimer", "3,000", "33333", "122" },
				new[] { "BoostPlusBiggerBlast", "0", "44444", "222" },
			};
			using (Play play = new Play().Returning("\"TotalCoins\":30000"))
			{
				// Each item is pressed on its own tab.
				Func<string, string> tab = item => item.StartsWith("Buy_") ? "OnBoostsPressed" : item.StartsWith("BoostPlus") ? "OnCombosPressed" : "OnPowerUpsPressed";
				// Each item takes five commands: its tab, the item, yes, then the power-ups and
				// boosts tabs. That way both grids are read after every purchase.
				List<string> s = play.Run(Then(items.SelectMany(i => new[] { "button " + tab(i[0]), "button " + i[0], "button yes", "button OnPowerUpsPressed", "button OnBoostsPressed" }).ToArray()));
				for (int i = 0; i < items.Length; i++)
				{
					// The store is at s[3] and each item adds five screens, so item i's power-ups
					// screen is s[7 + 5i] and its boosts screen is s[8 + 5i]. For item 0 these are
					// s[7] and s[8].
					string powerUps = s[7 + 5 * i], boosts = s[8 + 5 * i];
					// The coins fall by each cost from 30,000. Bomb's 2,000 leaves 28,000, and the
					// last combo's 3,000 leaves 0.
					Assert.Equal(new[] { items[i][1], items[i][2], items[i][3] }, new[] { Coins(boosts), Counts(boosts, "BoostsGrid"), Counts(powerUps, "PowerUpsGrid") });
				}
				// A new Run on the same play reads what the purchases saved, so the final totals
				// must still show.
				s = play.Run(Then("button OnBoostsPressed", "button OnPowerUpsPressed"));
				Assert.Equal(new[] { "0", "44444", "222" }, new[] { Coins(s[3]), Counts(s[4], "BoostsGrid"), Counts(s[5], "PowerUpsGrid") });
			}
		}

		[Fact]
		public void WithTooFewCoinsNotEnoughCoinsAndNothingChangesButTheExactCostIsEnough()
		{
			using (Play play = new Play().Returning("\"TotalCoins\":2000"))
			{
				// Timer costs 3,000, which is more than the 2,000 held, while Bomb costs exactly
				// 2,000. s[5] is the Timer popup, s[6] the store after cross, and s[8] the store
				// after buying Bomb.
				List<string> s = play.Run(Then("button OnBoostsPressed", "button Buy_Timer", "button cross", "button Buy_Bomb", "button yes"));
				Assert.Contains("panel: BoostPurchase", s[5]);
				Assert.Contains("\"Not Enough Coins\"", s[5]);
				Assert.DoesNotContain("yes_btn", s[5]);
				Assert.Equal(new[] { "2,000", "00000" }, new[] { Coins(s[6]), Counts(s[6], "BoostsGrid") });
				Assert.Equal(new[] { "0", "10000" }, new[] { Coins(s[8]), Counts(s[8], "BoostsGrid") });
			}
		}

		[Fact]
		public void InPlayABoostWithNoneLeftIsBoughtFromItsPopupAndPlayGoesOnWithIt()
		{
			using (Play play = new Play().Returning("\"TotalCoins\":10000,\"FirstAnimationPlayed\":1,\"ANIMATIONPLAYED\":1"))
			{
				// s[6] is the first extra-time press with no timer boost left, and s[8] is the
				// purchase. s[9] is play after closing the popup, where the value reads 50, and
				// s[10] is the second press, where it reads 65.
				List<string> s = play.Run("button ActivateLevelMapPanel", "wait 3", "click level1", "button Play", "wait 3",
					"button OnExtraTimePressed", "button Buy_Timer", "button yes", "button cross", "button OnExtraTimePressed");
				Assert.Contains("panel: BoostPopUp", s[6]);
				Assert.Contains("Cost \"3,000 Coins\"", s[6]);
				Assert.Contains("\"Purchase Successful!\"", s[8]);
				Assert.Contains("panel: GameUI", s[9]);
				Assert.Contains("Value \"50\"", s[9]);
				Assert.Contains("Value \"65\"", s[10]);
				Assert.DoesNotContain("BoostPopUp", s[10]);
				// The 10,000 held less the 3,000 cost leaves the 7,000 written to the prefs file.
				Assert.Contains("\"TotalCoins\": 7000", File.ReadAllText(play.Prefs));
			}
		}

		[Fact]
		public void BuyingCoinsWithMoneyFailsUnpaidAndGrantsNothing()
		{
			using (Play play = new Play().Returning("\"TotalCoins\":500"))
			{
				// With no payment made by the test, the purchase fails. s[4] is the pack's prompt,
				// s[5] the failure, and s[6] the store after cross.
				List<string> s = play.Run(Then("button OnBuy2500Coins", "button yes", "button cross"));
				Assert.Contains("\"2,500 Coins.\"", s[4]);
				Assert.Contains("\"Purchase Failed.\"", s[5]);
				Assert.DoesNotContain("Loader", s[5]);
				Assert.Contains("panel: Store", s[6]);
				Assert.Equal("500", Coins(s[6]));
				Assert.Equal("500", Coins(play.Run(OpenStore)[3]));
			}
		}
	}

	/// <summary>
	/// Tests in one xUnit collection never run in parallel with each other, which matters here
	/// because these tests read the static GameData counts.
	/// </summary>
	[Collection("in process")]
	public class StoreInProcessTests : InProcessGame
	{
		/// <summary>Starts the game for a returning player with these saved whole numbers and token, the game's server at url; runs the commands.</summary>
		string Start(string ints, string token, string url, params string[] commands)
		{
			Url = url;
			return Boot(Returning("," + ints, "", token), commands);
		}

		[Fact]
		public void TheWinPanelOpensTheStoreWhichSellsAndLeadsBackToTheWinPanel()
		{
			// WinLevel3 starts with 5,000 coins, and each Host.Run after it gives the screen that
			// follows one command.
			Assert.Contains("panel: GameWin", WinLevel3(",\"TotalCoins\":5000"));
			Host.Run("button OnGameWinStorePressed");
			string store = Host.Run("wait 3");
			Host.Run("button OnBoostsPressed");
			Host.Run("button Buy_Swipe");
			string bought = Host.Run("button yes");
			Host.Run("click BackButton");
			string back = Host.Run("wait 3");

			Assert.Contains("panel: GameWinStore", store);
			Assert.Contains("Label \"5,000\"", store);
			// Swipe costs 3,000, so 5,000 leaves 2,000 and GameData counts one illegal swipe.
			Assert.Contains("Label \"2,000\"", bought);
			Assert.Equal(1, GameData.BOOST_ILLEGALSWIPE_COUNT);
			Assert.Contains("panel: GameWin", back);
			Assert.DoesNotContain("GameWinStore", back);
		}

		[Fact]
		public void APaidCoinPackAddsTheCoinsSavesThemAndSendsThemToTheServer()
		{
			using (var server = GameServer.Server.Start(0))
			{
				string token = Play.Player(server, "device_token=store-test");
				Start("\"TotalCoins\":500", token, server.BaseUrl, "wait 3", "button OnStorePressed", "wait 3", "button OnBuy10000Coins");
				// This is called once the coin pack's prompt is open, so the purchase that yes
				// starts is the one that gets paid.
				GoogleIAB.TestMakeNextPurchasePay();
				string s = Host.Run("button yes");
				// The update_coins request may arrive after yes returns, so the test waits up to
				// 20 half-second steps until the server has it.
				for (int i = 0; i < 20 && !server.Received.Any(r => r.StartsWith("update_coins?")); i++) Host.Run("wait 0.5");

				Assert.Contains("\"Purchase Successful!\"", s);
				Assert.Contains("Label \"10,500\"", s);
				// The 500 held plus the 10,000 pack gives the coins=10500 that the request must
				// carry along with the player's token.
				Assert.Contains(server.Received, r => r.StartsWith("update_coins?") && r.Contains("coins=10500") && r.Contains(token));
				EngineHost.PrefsPath = prefs;
				Assert.Equal(10500, PlayerPrefs.GetInt("TotalCoins"));
			}
		}
	}
}
