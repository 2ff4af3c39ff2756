/*
 * Keeps two clocks. The first is a game-speed scale: Update publishes a scaled deltaTime each
 * frame and counts curLife down in unscaled seconds, then restores the scale to 1. The second is a
 * server clock: GetTime fetches a timestamp from timeURL and pairs it with the local DateTime
 * lastGetTime. The current server time is then estimated as lastGetServerTime plus the
 * milliseconds elapsed since lastGetTime. The countdown methods compare that estimate with
 * timestamps saved in runtime data and with Config offsets, and return the seconds left. The
 * Recalculate methods do nothing until a fetch succeeds.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimeManager : MonoBehaviour 
{
	public static TimeManager instance = null;

	public static float timeScale = 1.0f;
	public static float deltaTime = 0.0f;
	
	/// <summary>
	/// Seconds left on a temporary timeScale; 0 means no timer is running.
	/// </summary>
	public static float curLife = 0.0f;	
	
	/// <summary>
	/// Has to be set before ResetIsNewGift, which only logs an error when it is empty.
	/// </summary>
	public static string timeURL = null;
	
	public static bool isDisconnet = true;   // 是否获得当前时间
	
	public static bool isNewGift = false;    // 领取每日礼物
	
	private static double lastGetServerTime = 0.0f;
	
	/// <summary>
	/// Server time minus the saved gift time, set by RecalculateIsNewGift, or minus the elapsed
	/// milliseconds right after SetLastNewGiftTime.
	/// </summary>
	private static double timeDif = 0.0f;
	private static double dailyMissionTimeDif = 0.0f;
	private static double arenaTowerTimeDif = 0.0f;

	public static DateTime lastGetTime;
	
	public static void RestoreTimeScale ()
	{
		timeScale = 1.0f;
		curLife = 0.0f;
	}
	
	public static void SetTimeScale (float value )
	{
		timeScale = value;
	}

	/// <summary>
	/// For example, SetTimeScale(0.2f, 1.5f) slows the game for 1.5 unscaled seconds.
	/// </summary>
	public static void SetTimeScale (float value, float duration)
	{
		SetTimeScale (value);
		curLife = duration;
	}

	void Awake ()
	{
		instance = this;
		// Survives scene loads so this instance can keep hosting the coroutines that the static
		// methods start.
		DontDestroyOnLoad(gameObject);
		RestoreTimeScale ();
	}
	
	void Update()
	{
		deltaTime = Time.deltaTime * timeScale;

		if (curLife > 0.0f) {
			// Counts down with Unity's unscaled delta, so a slow scale doesn't stretch the
			// duration.
			curLife -= Time.deltaTime;
			if (curLife < 0.0f){
				RestoreTimeScale ();
			}
		}
	}
	
	public static void ResetIsNewGift()
	{
		if (!string.IsNullOrEmpty(timeURL))
		{
			// Starts with tryCount 0, which allows up to three retries.
			instance.StartCoroutine (instance.GetTime(0));
		}
		else 
		{
			Debug.LogError("Cant get server time : url is null");
		}
	}
	
	public static void SetLastNewGiftTime()
	{
		DateTime now = DateTime.Now;
		System.TimeSpan timeSpan = now - lastGetTime;
		double timeDiff = timeSpan.TotalMilliseconds;

		// Saves the estimated server time as the gift time, then fetches a fresh server time in
		// the background to overwrite it.
		string timeStr = "" + (lastGetServerTime + timeDiff);
		RuntimeDataManager.worldData.SaveTimerServerTime(timeStr);
		instance.StartCoroutine(instance.GetServerTime());

		isNewGift = false;
		// GetTimeDif returns (offset - timeDif - elapsed) / 1000; with timeDif equal to minus the
		// elapsed time now, it shows the full offset right after a claim and then counts down from
		// there.
		timeDif = -timeDiff;
	}

	IEnumerator GetServerTime()
	{
		WWW www = new WWW(timeURL);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error))
		{
			// Drops the first two characters before saving; lastGetServerTime is not updated here,
			// and a failed request is ignored.
			string timeStr = www.text.Substring(2);

			RuntimeDataManager.worldData.SaveTimerServerTime(timeStr);
		}
	}

	public static double GetTimeDif()
	{
		DateTime now = DateTime.Now;
		TimeSpan timeSpan = now - lastGetTime;
		double timeDiff = timeSpan.TotalMilliseconds;
		
		// For example, an offset of 10,000,000, a timeDif of 4,000,000 and 1,000,000 ms elapsed
		// give 5,000 seconds.
		return (Config.DAILYREWARD_TIMEOFFSET - timeDif - timeDiff) / 1000.0f;
	}
	
	public static double GetDailyMissionTimeDif()
	{
		string lastTimeDailyMission = RuntimeDataManager.dailyMissionData.lastTimeDailyMission;
		if (string.IsNullOrEmpty(lastTimeDailyMission))
		{
			// An empty saved time counts as 0, so the whole server timestamp counts as elapsed and
			// the countdown comes out negative.
			lastTimeDailyMission = "0";
		}

		double localTime = Double.Parse(lastTimeDailyMission);

		DateTime now = DateTime.Now;
		System.TimeSpan timeSpan = now - lastGetTime;
		double timeDiff = timeSpan.TotalMilliseconds;

		dailyMissionTimeDif = lastGetServerTime + timeDiff - localTime;
		
		return (Config.DAILYMISSION_TIMEOFFSET - dailyMissionTimeDif) / 1000.0f;
	}
	
	public static double GetDailyRewardTimeDif()
	{
		string lastTimeDailyReward = RuntimeDataManager.dailyRewardData.lastTimeDailyReward;
		if(string.IsNullOrEmpty(lastTimeDailyReward))
		{
			lastTimeDailyReward = "0";
		}
		
		double localTime = Double.Parse(lastTimeDailyReward);
		
		DateTime now = DateTime.Now;
		System.TimeSpan timeSpan = now - lastGetTime;
		double timeDiff = timeSpan.TotalMilliseconds;
		
		double curTime = lastGetServerTime + timeDiff - localTime;
		// The wait grows with finishedDailyRewardCount: two claims give 2 ×
		// DAILYREWARD_TIMEOFFSET_SINGLE + 3600000.
		double curOffsetTime = RuntimeDataManager.dailyRewardData.finishedDailyRewardCount * Config.DAILYREWARD_TIMEOFFSET_SINGLE + 3600000;
		
		return (curOffsetTime - curTime) / 1000.0f;
	}

	public static double GetArenaTowerTicketTimeDif()
	{
		string lastTimeArenaTower = RuntimeDataManager.arenaTowerData.lastTimeArenaTower;
		if (string.IsNullOrEmpty(lastTimeArenaTower))
		{
			lastTimeArenaTower = "0";
		}
		
		double localTime = Double.Parse(lastTimeArenaTower);
		
		DateTime now = DateTime.Now;
		System.TimeSpan timeSpan = now - lastGetTime;
		double timeDiff = timeSpan.TotalMilliseconds;
		
		arenaTowerTimeDif = lastGetServerTime + timeDiff - localTime;

		return (Config.ARENATOWER_TIMEOFFSET - arenaTowerTimeDif) / 1000.0f;
	}

	IEnumerator GetTime(int tryCount)
	{
		Debug.Log ("time url : " + timeURL);
		WWW www = new WWW(timeURL);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			isDisconnet = false;
			
			// Stamped when the response arrives, pairing the local clock with the parsed server
			// time.
			lastGetTime = DateTime.Now;
			
			string timeStr = www.text.Substring(2);
			lastGetServerTime = Double.Parse(timeStr);
			
			// With false, this only refreshes dailyMissionTimeDif and adds no mission.
			RecalculateDailyMission(false);
			RecalculateIsNewGift();
			Debug.Log(timeStr);
		}
		else
		{
			isDisconnet = true;
			isNewGift = false;
			Debug.Log ("Error : " + www.error);
			// tryCount 0, 1 and 2 restart the request, so there are at most four requests in all.
			if (tryCount < 3)
			{
				tryCount++;
				StartCoroutine(GetTime(tryCount));
			}
		}
	}

	public void RecalculateDailyMission(bool getMission)
	{
		if (!isDisconnet)
		{
			string lastTimeDailyMission = RuntimeDataManager.dailyMissionData.lastTimeDailyMission;
			if (string.IsNullOrEmpty(lastTimeDailyMission))
			{
				lastTimeDailyMission = "0";
			}
			
			double localTime = Double.Parse(lastTimeDailyMission);

			DateTime now = DateTime.Now;
			System.TimeSpan timeSpan = now - lastGetTime;
			double timeDiff = timeSpan.TotalMilliseconds;

			dailyMissionTimeDif = lastGetServerTime + timeDiff - localTime;
			if (getMission && dailyMissionTimeDif >= Config.DAILYMISSION_TIMEOFFSET)
			{
				// The new mission is stamped with the current estimated server time.
				RuntimeDataManager.dailyMissionData.AddNewDailyMission((lastGetServerTime + timeDiff).ToString());
			}
		}
	}

	public void RecalculateArenaTower()
	{
		// No tickets are added once curTicket reaches ARENATOWER_TICKET_MAX.
		if (!isDisconnet && RuntimeDataManager.arenaTowerData.curTicket < Config.ARENATOWER_TICKET_MAX)
		{
			string lastTimeArenaTower = RuntimeDataManager.arenaTowerData.lastTimeArenaTower;
			if (string.IsNullOrEmpty(lastTimeArenaTower))
			{
				lastTimeArenaTower = "0";
			}

			double localTime = Double.Parse(lastTimeArenaTower);

			DateTime now = DateTime.Now;
			System.TimeSpan timeSpan = now - lastGetTime;
			double timeDiff = timeSpan.TotalMilliseconds;

			arenaTowerTimeDif = lastGetServerTime + timeDiff - localTime;

			if (arenaTowerTimeDif >= Config.ARENATOWER_TIMEOFFSET)
			{
				// Counts only whole periods: 2.5 periods elapsed give 2 tickets.
				int newTickets = (int)(arenaTowerTimeDif / Config.ARENATOWER_TIMEOFFSET);
				RuntimeDataManager.arenaTowerData.AddTicket(newTickets, (lastGetServerTime + timeDiff).ToString());
			}
		}
	}
	
	public void RecalculateIsNewGift()
	{
		if (!isDisconnet)
		{
			string lastTimeServerTime = RuntimeDataManager.worldData.lastTimeServerTime;
			if (string.IsNullOrEmpty(lastTimeServerTime))
			{
				lastTimeServerTime = "0";
			}
			
			double localTime = Double.Parse(lastTimeServerTime);
			
			timeDif = lastGetServerTime - localTime;
			
			// Strictly greater, so a difference exactly equal to the offset is not a new gift yet.
			isNewGift = timeDif > Config.DAILYREWARD_TIMEOFFSET;

			// From here on, every elapsed-time estimate is measured from this moment.
			lastGetTime = DateTime.Now;
		}
	}
	
	public string GetCurrentTime()
	{
		DateTime now = DateTime.Now;
		System.TimeSpan timeSpan = now - lastGetTime;
		double timeDiff = timeSpan.TotalMilliseconds;
		
		return (lastGetServerTime + timeDiff).ToString();
	}
	
	public static string FormatTimeBySec(double time)
	{
		// For example, 3725.9 seconds floors to 3725 and gives "01:02:05".
		int sec = Mathf.FloorToInt((float)time);
		int hour = sec / 3600;
		int minute = (sec % 3600) / 60;
		
		int second = (sec % 60);
		
		return string.Format("{0:00}", hour) + ":"
			+ string.Format("{0:00}", minute) + ":"
				+ string.Format("{0:00}", second);
	}
	
	public static string FormatTimeByMilliSec(double time)
	{
		// Milliseconds are converted to seconds before formatting.
		return FormatTimeBySec(time / 1000.0f);
	}
}
