/*
 * Sets the screen sleep timeout to one chosen value when this component is enabled and to another
 * when it is disabled.
 */
using UnityEngine;

public class SleepTimeoutSetter : MonoBehaviour
{
	public SleepTimeoutSettingType OnEnableSetting;
	public SleepTimeoutSettingType OnDisableSetting;

	private void OnEnable()
	{
		SetSleepTimeout ( OnEnableSetting );
	}

	private void OnDisable()
	{
		SetSleepTimeout ( OnDisableSetting );
	}
	
	static void SetSleepTimeout(SleepTimeoutSettingType type)
	{
		switch(type)
		{
			case SleepTimeoutSettingType.NeverSleep:
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				break;
			case SleepTimeoutSettingType.SystemSetting:
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				break;
			// None leaves the current timeout untouched, so either side can be left unchanged.
			default:
			break;
		}
	}
	
	public enum SleepTimeoutSettingType{ None, NeverSleep, SystemSetting };
}
