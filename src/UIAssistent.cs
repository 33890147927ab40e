/*
 * Static text helpers for the UI: choosing a plural suffix, and turning a count of seconds into a
 * localized day, hour or minute string.
 */
using UnityEngine;
using DrataVia;

public static class UIAssistent
{
	/// <summary>
	/// Picks the suffix from the last digit only: 1 and 21 give _single, 2 to 4 and 22 give _multi,
	/// and 0 or 5 to 9 give _multi_2; 11 also gives _single.
	/// </summary>
	public static string GetMultiPrefix(int value)
	{
		value %= 10;
		return value == 1 ? "_single" : (value < 5&&value!=0) ? "_multi" : "_multi_2";
	}

	public static string ConvertSecondsToTimeReduction(int value)
	{			
		Localization localization = Boot.Localization; 
		
		// Only the largest whole unit is shown, using integer division: 90000 gives 1 day, 7200
		// gives 2 hours, 59 gives 0 minutes.
		return value>=86400?(value/86400)+" "+localization.Get("time_day_reduction"):
		value>=3600?(value/3600)+" "+localization.Get("time_hour_reduction"):(value/60) +" "+localization.Get("time_min_reduction");						
	}
	
	public static string ConvertSecondsToTime(int value)
	{			
		Localization localization = Boot.Localization; 
		
		return value>=86400?(value/86400)+" "+localization.Get("time_day"):
		value>=3600?(value/3600)+" "+localization.Get("time_hour"):(value/60) +" "+localization.Get("time_min");						
	}
}
