using UnityEngine;
using System;
using System.Globalization;

public class HandleTimeVariables : MonoBehaviour
{
	public float _timeSpan;

	void Start ()
	{
		_timeSpan = Time.time;
	}

	void Update ()
	{
		// The Wheel Of Luck & power-up are refreshed on a daily basis.
		// Values are used to calculate the timeSpan in Days
		if(!GameUI.IsGameInProgress)
		{
			// _timeSpan is set only in Start, so after the first second these checks run every
			// frame.
			if(GameData.HAS_TURNED_THE_WHEEL && Time.time - _timeSpan > 1f)
			{
				// The stored time must parse under the invariant culture. DateTime.Now is then
				// compared against it as local time.
				DateTime _lastTimeTurned	= Convert.ToDateTime(GameData.WHEEL_TURN_TIME, CultureInfo.InvariantCulture);
				
				DateTime dueTime			= _lastTimeTurned.AddDays(1);
				// This is always exactly one day, since DateTime subtraction works on ticks.
				TimeSpan totalTimeRequired	= dueTime - _lastTimeTurned;
				
				TimeSpan timeSpentSinceTurn	= DateTime.Now - _lastTimeTurned;
				
				// If a day has elapsed.
				if(timeSpentSinceTurn > totalTimeRequired)
					GameData.HAS_TURNED_THE_WHEEL = false;
			}
			
			if(GameData.HAS_USED_THE_POWERUP && Time.time - _timeSpan > 1f)
			{
				DateTime _lastTimeUsed		= Convert.ToDateTime(GameData.POWERUP_USED_TIME, CultureInfo.InvariantCulture);
				
				DateTime dueTime			= _lastTimeUsed.AddDays(1);
				TimeSpan totalTimeRequired	= dueTime - _lastTimeUsed;
				
				TimeSpan timeSpentSinceUsed	= DateTime.Now - _lastTimeUsed;
				
				// If a day has elapsed.
				if(timeSpentSinceUsed > totalTimeRequired)
					GameData.HAS_USED_THE_POWERUP = false;
			}
		}
	}
}
