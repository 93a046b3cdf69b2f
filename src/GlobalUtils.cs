/*
 * Static helpers that format seconds as clock text, read the frame time and derive a sprite
 * sorting order from a vertical position.
 */
using UnityEngine;

public class GlobalUtils {

	public GlobalUtils()
	{
	}
	
	/// <summary>
	/// Rounds up to whole seconds, so 59.2 gives "01:00"; minutes are padded to two digits but not
	/// capped, e.g. 6000 gives "100:00".
	/// </summary>
	public static string SecondsToMinSecondsText(float seconds)
	{
		int secondsInt = Mathf.CeilToInt(seconds);
		
		int minutes  = secondsInt / 60;
		int secs = secondsInt % 60;
		
		string timeText = string.Empty;
		
		if(minutes < 10) {
			timeText += "0";	
		}
		
		timeText += minutes.ToString() + ":";
		
		if(secs < 10) {
			timeText += "0";	
		}
		
		timeText += secs.ToString();
		
		return timeText;
	}
	
	/// <summary>
	/// Truncates instead of rounding, e.g. 75.678 gives "01:15:67", where the last field is
	/// hundredths.
	/// </summary>
	public static string SecondsToMinSecondsMillisecondsText(float seconds)
	{	
		uint minutes  = (uint)seconds / 60;
		uint secs = (uint)seconds % 60;
		double hundredths = System.Math.Truncate((seconds - System.Math.Truncate(seconds)) * 100);
		
		string timeText = string.Empty;
		
		if(minutes < 10) {
			timeText += "0";	
		}
		
		timeText += minutes.ToString() + ":";
		
		if(secs < 10) {
			timeText += "0";	
		}
		
		timeText += secs.ToString() + ":";
		
		if(hundredths < 10) {
			timeText += "0";	
		}
		
		timeText += hundredths.ToString();
		
		return timeText;
	}
	
	public static float GetFrameTime()
	{
		return Time.deltaTime;
	}
	
	public static float GetPixelPosition(float position)
	{
		return position;
	}
	
	/// <summary>
	/// Splits the distance above startBase into steps of layerStep and rounds up, then scales: y
	/// 25, base 0 and step 10 give layer 3, times multiplyBonus 2 plus layerBonus 1 gives 7, or -7
	/// when inverted; the sprite is updated only when one is given.
	/// </summary>
	public static int CalculateOrderInLayer(tk2dBaseSprite sprite, float yPositon, float startBase, float layerStep, int multiplyBonus, int layerBonus, bool inverseValue)
	{
		float x = yPositon - startBase;
		float n = x / layerStep;
		float layer = Mathf.Ceil(n);
		
		int orderValue = (int)(layer * (float)multiplyBonus + (float)layerBonus);
		
		if(inverseValue) {
			orderValue = -orderValue;
		}
		
		if(sprite != null) {
			sprite.SortingOrder = orderValue;
		}
		
		return orderValue;
	}
}
