// The host's part for the screens that talk to the game's server: the hospital choice and its
// state and hospital lists, and the leaderboard. Only the named children the code finds, and the
// buttons whose handlers the screens offer.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static partial void RegisterServerPrefabs()
		{
			// The hospital choice: the state and hospital buttons with their prompts, the guest's title,
			// login, next (SKIP or NEXT), back, its loader.
			EngineHost.RegisterPrefab("ChooseHospital", () =>
			{
				GameObject panel = Blank("ChooseHospital", null);
				Blank("Label", BlankButton("StateName", panel, "OpenStateList")).AddComponent<UILabel>().text = "Choose your State/Province";
				Blank("Label", BlankButton("HospitalName", panel, "OpenHospitalList")).AddComponent<UILabel>().text = "Choose your Hospital";
				Blank("Text", panel);
				BlankButton("LoginButton", panel, "login");
				Blank("Background", BlankButton("NextButton", panel, "Alert"));
				BlankButton("BackButton", panel, "OnHospitalBackButtonPressed");
				Blank("Loader", panel);
				return panel;
			});

			// The state or hospital list; each row (named by id) is a button that reports the pick.
			EngineHost.RegisterPrefab("GetScroll", () =>
			{
				GameObject list = Blank("GetScroll", null);
				Blank("Grid", Blank("Scroll View", list)).AddComponent<UIGrid>().cellHeight = 60;
				BlankButton("BackButton", list, "CancelSelection");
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
				GameObject board = Blank("LeaderBoard", null);
				Blank("Value", Blank("Score", board));
				GameObject grid = Blank("Grid", Blank("Hospital_Scroll", Blank("LeaderboardScroll", board)));
				grid.AddComponent<UIGrid>().cellHeight = 60;
				Blank("BackButton", board).AddComponent<UIButtonMessage>().functionName = "OnSettingBack";
				GameObject options = Blank("Options", board);
				BlankButton("HospitalWise", Blank("1", options), "OnHospital_LeaderBoardPressed");
				BlankButton("GlobalWise", Blank("2", options), "OnGlobal_LeaderBoardPressed");
				return board;
			});
			foreach (string name in new[] { "Leaderboard_Data", "Global_Data" })
			{
				string rowName = name;
				EngineHost.RegisterPrefab(rowName, () =>
				{
					GameObject row = Blank(rowName, null);
					foreach (string column in new[] { "Number", "HospitalName", "Points", "Line" }) Blank(column, row);
					return row;
				});
			}
		}
	}
}
