/*
 * Lists the two kinds of level, timed and move-limited, that GameData.CurrentGameType holds.
 */
using UnityEngine;

public class GameType {

	public enum TYPE {

		TIMER_LEVEL,
		MOVES_LEVEL
	}

}
