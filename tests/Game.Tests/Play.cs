// Runs the game through the host (player) in a process of its own, as a person would: commands in,
// screens out. Each run has its own PlayerPrefs file; a run may point the game at a server stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Game.Tests
{
	public sealed class Play : IDisposable
	{
		public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		public string ServerUrl = "http://127.0.0.1:9/";

		/// <summary>Saved progress as the game keeps it: whole numbers and texts by key.</summary>
		public Play Saved(string json)
		{
			File.WriteAllText(Prefs, json);
			return this;
		}

		/// <summary>A returning player: tutorial done, a guest's access token, and the given whole numbers (e.g. "ShowAlert":4).</summary>
		public Play Returning(string moreInts = "")
		{
			return Saved("{\"int\":{\"TutorialDone\":1,\"hospital_id\":1" + (moreInts == "" ? "" : "," + moreInts) + "},\"string\":{\"accessToken\":\"token-1\",\"hospital_name\":\"North Valley Children's Hospital\",\"hospital_state\":\"CA\"}}");
		}

		/// <summary>Starts the game, runs the commands, quits; returns what each command showed, the start screen first.</summary>
		public List<string> Run(params string[] commands)
		{
			ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "player.dll"))
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
				WorkingDirectory = Path.GetDirectoryName(Prefs),
			};
			psi.Environment["GAME_PREFS"] = Prefs;
			psi.Environment["GAME_SERVER_URL"] = ServerUrl;
			using (Process p = Process.Start(psi))
			{
				p.ErrorDataReceived += (s, e) => { };
				p.BeginErrorReadLine();
				foreach (string c in commands) p.StandardInput.WriteLine(c);
				p.StandardInput.WriteLine("quit");
				string output = p.StandardOutput.ReadToEnd();
				if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(output); }
				return ("\n" + output).Split(new[] { "\n> " }, StringSplitOptions.None).ToList();
			}
		}

		/// <summary>The screen after the last command.</summary>
		public string Last(params string[] commands) { return Run(commands).Last(); }

		public void Dispose() { File.Delete(Prefs); }

		/// <summary>Another player's post to the server, as their game would send it: returns the reply.</summary>
		public static string Post(GameServer.Server server, string action, string form)
		{
			using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
				return http.PostAsync(server.BaseUrl + "index.php?action=" + action, new System.Net.Http.FormUrlEncodedContent(
					form.Split('&').Select(kv => new KeyValuePair<string, string>(kv.Split('=')[0], kv.Split('=')[1])))).Result.Content.ReadAsStringAsync().Result;
		}

		/// <summary>Registers another player (fb_login when the form has fb_id): returns their access token.</summary>
		public static string Player(GameServer.Server server, string form)
		{
			return Post(server, form.StartsWith("fb_id") ? "fb_login" : "device_token_login", form).Split("\"access_token\":\"")[1].Split('"')[0];
		}
	}
}
