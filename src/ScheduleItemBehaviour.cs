/*
 * Base component for tasks run by the schedule controller. Subclasses supply the task, and the
 * schedule name defaults to the full type name, which also keys the stored last-run time.
 */
using UnityEngine;

public abstract class ScheduleItemBehaviour : MonoBehaviour, iScheduleItem
{
	public ScheduleInfo DesiredRunTimeInfo;

	public abstract void PerformScheduledTask();
	
	public virtual string GetScheduleName()
	{
		return this.GetType().ToString();
	}
	
	public ScheduleInfo GetScheduleInfo()
	{
		return DesiredRunTimeInfo;
	}
}
