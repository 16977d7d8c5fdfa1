// The host: plays Unity's part for this game. Starts it, then reads one command a line from
// standard input and prints what it shows (see README for the commands).
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host.Boot();
			Console.WriteLine(Host.Run("show"));
			string line;
			while (!UnityEngine.EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit") break;
				Console.WriteLine("> " + line.Trim());
				Console.WriteLine(Host.Run(line));
			}
			if (UnityEngine.EngineHost.QuitRequested) Console.WriteLine("The game has quit.");
			// Unity destroys every object when the game ends.
			UnityEngine.EngineHost.Reset();
			return 0;
		}
	}
}
