/*
 * Holds fixed tuning values as static read-only properties: integer score and point amounts, the
 * extra-time length, rank thresholds and a multiplier table. Nothing here holds state, and the
 * collections are rebuilt on every read.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameSettings{
	
	[HideInInspector]
	public static int NORMAL_SCORE {
		get { return 300; }
	}
	[HideInInspector]
	public static int FOUR_COMBO_FORMATION {
		get { return 600; }
	}

	// points for line shapes
	[HideInInspector]
	public static int T_COMBO {
		get { return 600; }
	}

	[HideInInspector]
	public static int FIVE_COMBO_FORMATION {
		get { return 1500; }
	}

	[HideInInspector]
	public static int ONE_CANDY_BLAST_SCORE {
		get { return 100; }
	}
	[HideInInspector]
	public static int DUAL_COMBO_SCORE {
		get { return 1000; }
	}
	[HideInInspector]
	public static int DUAL_COMBO_WITH_FIVE_SCORE {
		get { return 2000; }
	}
	[HideInInspector]
	public static int FIVE_PACK_BOOSTS {
		get { return 2000; }
	}
	[HideInInspector]
	public static int POWERUPS {
		get { return 10000; }
	}
	[HideInInspector]
	public static int ONEBOOST_EACH_BONUS_MULTIPLIER {
		get { return 3000; }
	}
	[HideInInspector]
	public static int ONEBOOST_EACH_FREEZE_TIME {
		get { return 3000; }
	}

	[HideInInspector]
	public static int TIME_PACKAGE {
		get { return 3000; }
	}

	[HideInInspector]
	public static int MONEY_PACKAGE { // points to collect coins on dual combo and five combo shapes
		get { return 3000; }
	}
	[HideInInspector]
	public static float EXTRA_TIME {
		get { return 15.0f; }
	}
	[HideInInspector]
	public static Dictionary<string, int> RANK_DATA {
		get {
			// A new dictionary is built on every access, so changes made by a caller are lost on
			// the next read. The ten thresholds rise from 55000 to 1050000.
			Dictionary<string, int> RANK_DATA = new Dictionary<string, int>();
			RANK_DATA.Add("DORLAFEN Supporter", 55000);
			RANK_DATA.Add("Generous", 150000);
			RANK_DATA.Add("Gracious", 230000);
			RANK_DATA.Add("Kindly", 320000);
			RANK_DATA.Add("Warmhearted", 400000);
			RANK_DATA.Add("Compassionate", 480000);
			RANK_DATA.Add("Loyal", 595000);
			RANK_DATA.Add("Saviour", 720000);
			RANK_DATA.Add("Humanitarian", 880000);
			RANK_DATA.Add("Miracle Worker", 1050000);
			return RANK_DATA;
		}
	}
	
	[HideInInspector]
	public static float[] MULTIPLIER_DATA {
		// Also a new array on every access: ten values rising from 1 to 3.
		get { return new float[] { 1f, 1.2f, 1.5f, 1.7f, 2f, 2.2f, 2.4f, 2.6f, 2.8f, 3f }; }
	}
	
}
