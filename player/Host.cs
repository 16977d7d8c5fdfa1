// The host's commands: each one acts on the running game as a player or the device would, steps
// frames, and returns what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player
{
	public static class Host
	{
		public const string Help = "commands: show [object] | board | wait SECONDS | frames N | click OBJECT | button NAME |"
			+ " send OBJECT METHOD [ARG] | tap ROW COL | swipe ROW COL up|down|left|right | drag DX DY | pinch FACTOR | key NAME | quit";

		/// <summary>Loads the loading scene, which loads the main one, and runs until it stands.</summary>
		public static void Boot()
		{
			EngineHost.ClearScenes();
			EngineHost.AddScene("loading_scene", Scenes.BuildLoading);
			EngineHost.AddScene("main", Scenes.BuildMain);
			Scenes.Register();
			EngineHost.LoadScene(0);
			EngineHost.RunSeconds(1);
		}

		public static string Run(string line)
		{
			string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return "";
			try
			{
				switch (a[0])
				{
					case "show": return a.Length > 1 ? Describe(Find(a[1]), 0, new StringBuilder()).ToString() : Screen();
					case "board": return Board();
					case "wait": EngineHost.RunSeconds(F(a[1])); return Screen();
					case "frames": EngineHost.Step(int.Parse(a[1])); return "";
					case "click": UICamera.Click(Find(a[1])); break;
					case "button": Button(a[1]); break;
					case "send": Send(a); break;
					case "tap": Touch(Cell(a[1], a[2]), Vector2.zero); break;
					case "swipe": Touch(Cell(a[1], a[2]), Direction(a[3]) * 60); break;
					case "drag": Touch(new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f), new Vector2(F(a[1]), F(a[2]))); break;
					case "pinch": Pinch(F(a[1])); break;
					case "key": EngineHost.PressKey(a[1].ToLower() == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); EngineHost.Step(2); break;
					default: return Help;
				}
			}
			catch (Exception e) { return "error: " + e.Message; }
			EngineHost.RunSeconds(0.5f);
			return Screen();
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>A live object by name or path, active or not.</summary>
		public static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go) return go;
			foreach (GameObject root in EngineHost.RootObjects)
			{
				if (root.name == path) return root;
				Transform t = Path(root.transform, path);
				if (t) return t.gameObject;
				foreach (Transform c in root.GetComponentsInChildren<Transform>(true))
					if (c.name == path) return c.gameObject;
			}
			throw new ArgumentException("no object " + path);
		}

		/// <summary>The child at path, looked up without making one (Transform.Find fills a placeholder).</summary>
		static Transform Path(Transform t, string path)
		{
			foreach (string name in path.Split('/'))
				if (t) t = t.Cast<Transform>().FirstOrDefault(c => c.name == name);
			return t;
		}

		static GameUI UI { get { return GameObject.Find("UI").GetComponent<GameUI>(); } }

		/// <summary>
		/// A button that the screen shows, by its name or the function it sends: the current panel's, then
		/// those of the panels it sits in (a store's tabs around its grid), below the UI camera.
		/// </summary>
		static void Button(string name)
		{
			Transform t = UI.currentPanel ? UI.currentPanel.transform : null;
			do
			{
				UIButtonMessage b = t ? t.gameObject.GetComponentsInChildren<UIButtonMessage>().FirstOrDefault(m => m.name == name || m.functionName == name) : null;
				if (b != null) { UICamera.Click(b.gameObject); return; }
				t = t ? t.parent : null;
			} while (t && t.parent && t.name != "UICamera");
			throw new ArgumentException("the screen has no button " + name);
		}

		static void Send(string[] a)
		{
			GameObject target = Find(a[1]);
			if (a.Length < 4) { target.SendMessage(a[2]); return; }
			int i; float f;
			object arg = a[3].StartsWith("@") ? (object)Find(a[3].Substring(1))
				: int.TryParse(a[3], out i) ? (object)i
				: float.TryParse(a[3], NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (object)f : string.Join(" ", a.Skip(3));
			target.SendMessage(a[2], arg);
		}

		static Vector2 Direction(string d)
		{
			switch (d) { case "up": return Vector2.up; case "down": return -Vector2.up; case "left": return -Vector2.right; default: return Vector2.right; }
		}

		/// <summary>The screen point of a board cell, through the gameplay camera.</summary>
		static Vector2 Cell(string row, string col)
		{
			GameController gc = GameObject.Find("UI Root").GetComponent<GameController>();
			GameObject cell = gc.GridObjects[int.Parse(row)][int.Parse(col)];
			return gc.GamePlayCamera.WorldToScreenPoint(cell.transform.position);
		}

		/// <summary>One finger: down at p, moved by delta over four frames (a swipe moves over 10 pixels a frame), then up.</summary>
		static void Touch(Vector2 p, Vector2 delta)
		{
			EngineHost.SetTouches(new UnityEngine.Touch(0, p, Vector2.zero, TouchPhase.Began)); EngineHost.Step();
			if (delta != Vector2.zero)
			{
				for (int i = 1; i <= 4; i++)
				{
					EngineHost.SetTouches(new UnityEngine.Touch(0, p + delta * i / 4f, delta / 4f, TouchPhase.Moved)); EngineHost.Step();
				}
			}
			EngineHost.SetTouches(new UnityEngine.Touch(0, p + delta, Vector2.zero, TouchPhase.Ended)); EngineHost.Step();
			EngineHost.SetTouches();
		}

		/// <summary>Two fingers about the screen's centre, their distance scaled by factor over a few frames.</summary>
		static void Pinch(float factor)
		{
			Vector2 c = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f), d0 = new Vector2(100, 0);
			for (int i = 0; i <= 5; i++)
			{
				TouchPhase ph = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
				Vector2 d = d0 * (1 + (factor - 1) * i / 5f), step = i == 0 ? Vector2.zero : d0 * (factor - 1) / 5f;
				EngineHost.SetTouches(new UnityEngine.Touch(0, c - d, -step, ph), new UnityEngine.Touch(1, c + d, step, ph));
				EngineHost.Step();
			}
			Vector2 end = d0 * factor;
			EngineHost.SetTouches(new UnityEngine.Touch(0, c - end, Vector2.zero, TouchPhase.Ended), new UnityEngine.Touch(1, c + end, Vector2.zero, TouchPhase.Ended));
			EngineHost.Step();
			EngineHost.SetTouches();
		}

		/// <summary>The current panel's name, then every active object (the board's cells aside) with its label text or sprite.</summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			GameObject ui = GameObject.Find("UI");
			GameObject panel = ui ? ui.GetComponent<GameUI>().currentPanel : null;
			sb.AppendLine("panel: " + (panel ? panel.name : "-"));
			foreach (GameObject root in EngineHost.RootObjects)
				if (root.activeSelf) Describe(root, 0, sb);
			return sb.ToString();
		}

		static StringBuilder Describe(GameObject go, int depth, StringBuilder sb)
		{
			// Looked at without GetComponent, which would fill a placeholder with blank widgets.
			UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
			UISprite sprite = go.GetComponents<UISprite>().FirstOrDefault();
			if (go.hideFlags == HideFlags.None)
			{
				sb.Append(' ', depth * 2).Append(go.name);
				if (label && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
				if (sprite && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [").Append(sprite.spriteName).Append(']');
				sb.AppendLine();
			}
			foreach (Transform c in go.transform)
				if (c.gameObject.activeSelf && c.name != "Matrix") Describe(c.gameObject, depth + 1, sb);
			return sb;
		}

		/// <summary>The 8x8 board, each cell its sprite name, with score and moves.</summary>
		public static string Board()
		{
			GameController gc = GameObject.Find("UI Root").GetComponent<GameController>();
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("score " + GameData.GAME_SCORE + ", coins " + GameData.GAME_COINS + ", moves " + gc.GetCurrentMovesCount());
			for (int r = 0; r < gc.GridObjects.Count; r++)
				sb.AppendLine(string.Join(" ", gc.GridObjects[r].Select(g => g ? g.GetComponent<UISprite>().spriteName.PadRight(10) : "-".PadRight(10))));
			return sb.ToString();
		}
	}
}
