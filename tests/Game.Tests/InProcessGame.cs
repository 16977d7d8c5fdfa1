// A game run in the test's own process, through the host's scenes and commands, for what the screen
// does not show: one at a time, on a fresh engine, with the game's static state put back afterwards.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;

namespace Game.Tests
{
	public abstract class InProcessGame : IDisposable
	{
		static readonly FieldInfo[] Statics = new[] { typeof(GameData), typeof(GameUI), typeof(GamePlayUI), typeof(api_general), typeof(Store) }
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
		readonly object[] saved = Statics.Select(f => f.GetValue(null)).ToArray();
		readonly TextWriter stderr = Console.Error;
		protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N") + ".json");
		/// <summary>What the game logged.</summary>
		protected readonly StringWriter log = new StringWriter();

		protected InProcessGame()
		{
			Url = "http://127.0.0.1:9/";
			Console.SetError(log);
		}

		/// <summary>The game server's address that api_general posts to.</summary>
		protected static string Url { set { typeof(api_general).GetField("baseurl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value); } }

		/// <summary>A returning player's saved progress: these whole numbers and fractions, and a saved token.</summary>
		protected static string Returning(string ints, string floats = "", string token = "token-1")
		{
			return "{\"int\":{\"TutorialDone\":1,\"hospital_id\":1" + ints + "},\"float\":{" + floats + "},\"string\":{\"accessToken\":\"" + token + "\"}}";
		}

		/// <summary>Starts the game on this saved progress and runs the commands; returns the last screen.</summary>
		protected string Boot(string savedProgress, params string[] commands)
		{
			File.WriteAllText(prefs, savedProgress);
			EngineHost.PrefsPath = prefs;
			Host.Boot();
			return Run(commands);
		}

		/// <summary>
		/// A returning player who cleared 2 levels (and has these saved whole numbers and token) plays timer
		/// level 3 from the map, scores its target and runs out its time: returns the win panel.
		/// </summary>
		protected string WinLevel3(string ints = "", string token = "token-1")
		{
			Boot(Returning(",\"LEVELCLEARED\":2,\"ANIMATIONPLAYED\":1,\"FirstAnimationPlayed\":1" + ints, "", token), Level(3));
			GameData.GAME_SCORE = 1500; // the level's target, as if scored
			return Run("wait 70");
		}

		/// <summary>From Home: the map, level n's cloud, its popup's Play.</summary>
		public static string[] Level(int n) { return new[] { "button Play", "wait 3", "click level" + n, "button Play", "wait 3" }; }

		protected static string Run(params string[] commands)
		{
			string s = null;
			foreach (string c in commands) s = Host.Run(c);
			return s;
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Console.SetError(stderr);
			Time.timeScale = 1;
			for (int i = 0; i < Statics.Length; i++) Statics[i].SetValue(null, saved[i]);
			File.Delete(prefs);
		}
	}
}
