/*
 * Loads level settings from the "mjson" text resource into a static table and looks levels up by
 * number. Init deserializes the JSON with MiniJSON, turns each entry of its "data" array into a
 * CurrentLevelData, and stores the list under key 0. LevelParser reads that key, so it needs Init
 * to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LevelParsing : MonoBehaviour
{

    static Dictionary<int, List<CurrentLevelData>> LEVEL_DATA = new Dictionary<int, List<CurrentLevelData>>();


	void Start () {
        Init();

        CurrentLevelData cLevelData = LevelParser(2);

        Debug.Log(cLevelData.levelType);
        
     
	}

    public static void Init()
    {
        List<CurrentLevelData> LD = new List<CurrentLevelData>();
        
		TextAsset ta = Resources.Load<TextAsset>("mjson");
        var root = (IDictionary)MiniJSON.Json.Deserialize(ta.ToString());

        IList result = (IList)root["data"];

        foreach (IDictionary items in result)
        {
            int index;
            // TryParse leaves 0 when a field is not a number, so bad values become 0 instead of
            // throwing.
            int.TryParse(items["Index"].ToString(), out index);

            string type;
            type = items["Level_Type"].ToString();

            int target;
            int.TryParse(items["Target"].ToString(), out target);

            int moves;
            int.TryParse(items["Moves"].ToString(), out moves);

            int time;
            int.TryParse(items["Time"].ToString(), out time);


            CurrentLevelData CD = new CurrentLevelData();

            CD.levelNo = index;
            // Only the exact string "Timer" gives a timer level, and any other type becomes a
            // moves level.
            CD.levelType = (type == "Timer") ? GameType.TYPE.TIMER_LEVEL : GameType.TYPE.MOVES_LEVEL;
            CD.time = time;
            CD.moves = moves;
            CD.target = target;

            LD.Add(CD);


        }

        // The list is stored only on the first call, so later calls parse the file again but keep
        // the first list.
        if (LEVEL_DATA.Keys.Count == 0)
            LEVEL_DATA.Add(0, LD);


    }

    public static CurrentLevelData LevelParser(int levelNo)
    {
        CurrentLevelData cLevelData = new CurrentLevelData();
        
        for (int i = 0; i < LEVEL_DATA[0].Count; i++)
        {
            if (LEVEL_DATA[0][i].levelNo == levelNo)
            {
                return LEVEL_DATA[0][i];
            }
        }
        // An unknown level number returns a new CurrentLevelData with zero level number, target,
        // moves and time.
        return cLevelData;
    }
}



public class CurrentLevelData
{
    public int levelNo ;
    public int target ;
    public int moves ;
    public int time ;
    public GameType.TYPE levelType ;
}
