/// <summary>
/// A task that ScheduleControllerBehaviour runs once a day, at or after its time, when it sits on the scheduler's object.
/// </summary>
public interface iScheduleItem
{
	void PerformScheduledTask();
	string GetScheduleName();
	ScheduleInfo GetScheduleInfo();
}
