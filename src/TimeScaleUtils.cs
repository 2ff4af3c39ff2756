/*
 * Applies temporary Unity timeScale changes by priority. ScaleTime only replaces the current scale
 * when its priority is at least as high, so a pause outranks a mission finish, which outranks the
 * default. Outside code has to call Update every frame; it counts duration in real time, so the
 * timer still runs at scale 0. A duration of 0 keeps the scale until RestoreTimeScale is called.
 */
using UnityEngine;


public class TimeScaleUtils
{
	public const int DEFAULT_PIORITY = 0;
	public const int MISSIONFINISHED_PIORITY = 99;
	public const int PAUSE_PIORITY = 999;

	public static float curScale;
	public static int curScalePiority = 0;
	
	private static float curLife = 0;
	
	private static float lastRealTime;

    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }
	
	public static void Update()
	{
		float delta = Time.realtimeSinceStartup - lastRealTime;
		
		if (curLife > 0)
		{
			curLife -= delta;
			if (curLife <= 0)
			{
				RestoreTimeScale();
			}
		}
		
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public static void ScaleTime(float s, float duration, int priority)
	{
		if (priority >= curScalePiority)
		{
			curScale = s;
            SetTimeScale(curScale);
			curScalePiority = priority;
			curLife = duration;
		}
	}

    public static void StopScaleTime()
    {
        RestoreTimeScale();
    }

	public static void RestoreTimeScale()
	{
		curLife = 0;
        SetTimeScale(1);
		curScalePiority = 0;
	}
}
