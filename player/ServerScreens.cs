// The host's part for the screens that talk to the game's server: the hospital choice and its
// state and hospital lists, and the leaderboard. Only the named children the code finds.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>A blank node of a prefab: the code may look up any path or component inside it.</summary>
		static GameObject ServerNode(string name, GameObject parent)
		{
			GameObject go = EngineHost.Placeholder(name);
			if (parent) go.transform.parent = parent.transform;
			return go;
		}

		static partial void RegisterServerPrefabs()
		{
			// The hospital choice: state and hospital labels, the guest's title, login, next (SKIP or NEXT), its loader.
			EngineHost.RegisterPrefab("ChooseHospital", () =>
			{
				GameObject panel = ServerNode("ChooseHospital", null);
				ServerNode("Label", ServerNode("StateName", panel));
				ServerNode("Label", ServerNode("HospitalName", panel));
				foreach (string name in new[] { "Text", "LoginButton" }) ServerNode(name, panel);
				ServerNode("Background", ServerNode("NextButton", panel));
				ServerNode("Loader", panel);
				return panel;
			});

			// The state or hospital list; each row (named by id) is a button that reports the pick.
			EngineHost.RegisterPrefab("GetScroll", () =>
			{
				GameObject list = ServerNode("GetScroll", null);
				ServerNode("Grid", ServerNode("Scroll View", list)).AddComponent<UIGrid>().cellHeight = 60;
				return list;
			});
			EngineHost.RegisterPrefab("FillData", () =>
			{
				// Not blank: the row's label is the one in its child (a blank row would get one of its own when looked at).
				GameObject row = Button(null, "FillData", "OnListPicked");
				row.AddComponent<UIStretch>();
				Obj("Label", row).AddComponent<UILabel>();
				return row;
			});

			// The leaderboard: its list is the first child of LeaderboardScroll, the rows go in the list's first child.
			EngineHost.RegisterPrefab("LeaderBoard", () =>
			{
				GameObject board = ServerNode("LeaderBoard", null);
				ServerNode("Value", ServerNode("Score", board));
				GameObject grid = ServerNode("Grid", ServerNode("Hospital_Scroll", ServerNode("LeaderboardScroll", board)));
				grid.AddComponent<UIGrid>().cellHeight = 60;
				ServerNode("BackButton", board).AddComponent<UIButtonMessage>().functionName = "OnSettingBack";
				return board;
			});
			foreach (string name in new[] { "Leaderboard_Data", "Global_Data" })
			{
				string rowName = name;
				EngineHost.RegisterPrefab(rowName, () =>
				{
					GameObject row = ServerNode(rowName, null);
					foreach (string column in new[] { "Number", "HospitalName", "Points", "Line" }) ServerNode(column, row);
					return row;
				});
			}
		}
	}
}
