/*
 * Holds an hour, minute and second, used by the schedule code both as a time of day and, through
 * ToSeconds, as an interval.
 */
using System;


[Serializable]
public class ScheduleInfo
{
    public int Hour;
    public int Minute;
    public int Second;
	public ScheduleInfo()
	{
		InitScheduleInfo(0, 0, 0);
	}
	
	public ScheduleInfo(int hour, int min, int sec)
	{
		InitScheduleInfo(hour, min, sec);
	}

	private void InitScheduleInfo(int hour, int min, int sec)
	{
		Hour = hour;
		Minute = min;
		Second = sec;
	}
	
	public int ToSeconds()
	{
		// Example: 1h 2m 3s gives 3723. The fields are not range-checked.
		return Second+Minute*60+Hour*60*60;
	}
}
