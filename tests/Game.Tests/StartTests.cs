// Job: start (tutorial, splash, Home with a saved token), the back key's quit prompt, Home's tips.
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstRunShowsTheTutorialWhoseEndShowsTheSplashAndIsNotShownAgain()
		{
			using (Play play = new Play())
			{
				// Run gives the screen before any command at index 0, then one screen per command.
				// Three Next presses therefore give four screens, and s[3] is the screen after the
				// last press.
				List<string> s = play.Run("button Next", "button Next", "button Next");
				Assert.StartsWith("panel: Tutorial", s[0].Trim());
				Assert.Contains("Page1", s[0]);
				Assert.Contains("Page2", s[1]);
				Assert.Contains("panel: Splash", s[3]);
				// A screen's first line names its panel. Past that line, the Splash screen must no
				// longer hold the tutorial.
				Assert.DoesNotContain("Tutorial", s[3].Substring(s[3].IndexOf('\n')));
				// A second Run on the same play starts from what the first one saved, and it now
				// opens on Splash.
				Assert.StartsWith("panel: Splash", play.Run()[0].Trim());
			}
		}

		[Fact]
		public void ASavedTokenOpensHome()
		{
			using (Play play = new Play().Returning())
			{
				string home = play.Run()[0];
				Assert.Contains("panel: Home", home);
				Assert.Contains("MainText", home);
				Assert.DoesNotContain("SplashScreen", home);
			}
		}

		[Fact]
		public void TheBackKeyAsksToQuitNoClosesTheQuestionAndYesQuits()
		{
			using (Play play = new Play().Returning())
			{
				List<string> s = play.Run("key escape", "button cross", "key escape", "button yes");
				Assert.Contains("\"Do you want to quit the game?\"", s[1]);
				Assert.Contains("panel: Home", s[2]);
				Assert.DoesNotContain("quit the game", s[2]);
				Assert.Contains("panel: Quit", s[3]);
				Assert.Contains("The game has quit.", s[4]);
			}
		}

		[Fact]
		public void EveryFifthVisitToHomeShowsATipAndThreeFailedLevelsTheStoreHint()
		{
			// A saved ShowAlert of 3 brings no tip one second into Home, while 4 brings the
			// leaderboard tip.
			using (Play play = new Play().Returning("\"ShowAlert\":3"))
				Assert.DoesNotContain("leaderboard", play.Run("wait 1")[1]);
			using (Play play = new Play().Returning("\"ShowAlert\":4"))
				Assert.Contains("\"Check out the leaderboard to see how your hospital is doing.\"", play.Run("wait 1")[1]);
			using (Play play = new Play().Returning("\"GameFailedAlert\":3"))
				Assert.Contains("\"Buy more Power Ups to Score more", play.Run("wait 1")[1]);
		}
	}
}
