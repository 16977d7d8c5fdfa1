/*
 * Shows a countdown until 24 hours after the stored last spin, refreshing the label about once a
 * second while the wheel-turned flag is set.
 */
using UnityEngine;
using System;
using System.Globalization;

public class WheelHandler : MonoBehaviour {

	public GameObject WheelBase;
	public UILabel TimerLabel;
	public float _timeSpan;

	private string GettimeDifference()
	{

		DateTime _currentDate=DateTime.Now;
		
		string prevDate=PlayerPrefs.GetString("PreviousWheelPlayedTime");
		
		// The stored string is parsed with invariant culture; an empty or malformed value throws a
		// FormatException.
		DateTime _previousDate =Convert.ToDateTime(prevDate, CultureInfo.InvariantCulture);
		
		DateTime  newTime=_previousDate.AddDays(1);
		
		TimeSpan ts=newTime.Subtract(_currentDate);
		// A day that has already passed shows as 00:00:00, not as a negative countdown.
		if(ts<TimeSpan.Zero)
			ts=TimeSpan.Zero;
		
		// TotalHours lets the hour field pass 24, so 25h 3m 7s reads "25:03:07".
		string hrs=((int)ts.TotalHours) >9?((int)ts.TotalHours).ToString():"0"+((int)ts.TotalHours).ToString();

		string min=ts.Minutes >9?ts.Minutes.ToString():"0"+ts.Minutes.ToString();

		string sec=ts.Seconds >9?ts.Seconds.ToString():"0"+ts.Seconds.ToString();

		

		return hrs+":"+min+":"+sec;
		
	}


	void Start () {
		_timeSpan=Time.time;
		if(GameData.HAS_TURNED_THE_WHEEL)
		{
		TimerLabel.text="Come back after "+GettimeDifference();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.HAS_TURNED_THE_WHEEL)
		{
		// Time.time throttles refreshes to roughly once per second.
		if(Time.time-_timeSpan>1f)
		{
			_timeSpan=Time.time;
			TimerLabel.text="Come back after "+GettimeDifference();
		}
		}

	}
}
