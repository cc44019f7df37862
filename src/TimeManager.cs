/*
 * Static helpers that set Time.timeScale to fixed presets and scale fixedDeltaTime to match. Slow
 * play additionally raises an entry event and sets isSlowTime.
 */
using UnityEngine;

public class TimeManager
{	
	public const float REGULAR_TIME_SCALE = 1f;
	public const float GAME_PLAY_TIME_SCALE = 0.4f;
	public const float SLOW_GAME_PLAY_TIME_SCALE = 0.01f;
	public const float PLAY_BACK_TIME_SCALE = 0.025f;
	
	private const float FIXED_DELTA_TIME_SCALE_MULTIPLIER = 0.02f;
	
	private static float prevTimeScale;
	
	public static bool isSlowTime = false;

	private static float slowTimeMultiplier = 1f;
	
	public static float DeltaTimeIgnoringFixedTime()
	{
		// At time scale 0 this returns 0 instead of dividing by zero. Otherwise, dividing by
		// timeScale gives the unscaled frame time.
		if(Time.timeScale == 0)
			return 0;
		
		return Time.deltaTime / Time.timeScale;
	}
	
	public static float CovertTimeToTimeIgnoringTimeScale(float t)
	{
		if(Time.timeScale == 0)
			return 0;
		
		return t * Time.timeScale;
	}

	public static void ChangeSlowTimeMultiplier(float newSlowTimeMultiplier)
	{
		slowTimeMultiplier = newSlowTimeMultiplier;
	}

	public delegate void LumberTimeEntryHandler();
	public static event LumberTimeEntryHandler LumberTimeEntryEvent;
	
	public static void SetMenuTime()
	{
		Time.timeScale = REGULAR_TIME_SCALE;
		float extraTimeMultiplier = Utilities.IsiOSSlower? 1.75f:REGULAR_TIME_SCALE;
		// Menu time on slower iOS uses 0.02 × 1 × 1.75 = 0.035 for fixedDeltaTime. Elsewhere it
		// uses 0.02.
		Time.fixedDeltaTime = FIXED_DELTA_TIME_SCALE_MULTIPLIER * Time.timeScale * extraTimeMultiplier;
	}
	
	public static void SetGamePlayTime()
	{
		SetSpecificTimeScale(GAME_PLAY_TIME_SCALE);
	}
	
	public static void SetSlowGamePlayTime()
	{
		SetSpecificTimeScale(SLOW_GAME_PLAY_TIME_SCALE * slowTimeMultiplier);
		if(LumberTimeEntryEvent != null)
			LumberTimeEntryEvent();
		// This is set after SetSpecificTimeScale, because that call clears isSlowTime.
		isSlowTime = true;
	}
	
	public static void SetPlayBackTime()
	{
		SetSpecificTimeScale(PLAY_BACK_TIME_SCALE);
	}
	
	public static void SetSpecificTimeScale(float newTimeScale)
	{
		Time.timeScale = newTimeScale;
		// Scaling by timeScale keeps the number of physics steps per real second constant. For
		// example, 0.4 gives 0.008.
		Time.fixedDeltaTime = FIXED_DELTA_TIME_SCALE_MULTIPLIER * Time.timeScale;
		isSlowTime = false;
	}
	
	public static void PauseTime()
	{
		// A second PauseTime call before UnPauseTime stores 0 here.
		prevTimeScale = Time.timeScale;
		SetSpecificTimeScale(0);
	}
	
	public static void UnPauseTime()
	{
		SetSpecificTimeScale(prevTimeScale);	
	}
}
