/*
 * Checks, on a repeating interval from ScheduleCheckInfo, the components on this GameObject that
 * implement iScheduleItem. Each item runs at most once per calendar day, once its configured time
 * of day has passed. An item's last run time is stored in PlayerPrefs as DateTime ticks, under a
 * key made from "SchedItem" and the item's schedule name. The checking coroutine starts in
 * OnEnable.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ScheduleControllerBehaviour : MonoBehaviour
{
	const string PLAYERPREFS_KEY = "SchedItem";

	public ScheduleInfo ScheduleCheckInfo;
	

	void OnEnable()
	{
		StartCoroutine(ScheduleCheckActivity());
	}
	
	IEnumerator ScheduleCheckActivity()
	{
		yield return new WaitForEndOfFrame();
		
		while(true)
		{
			// The interval is the total of ScheduleCheckInfo's fields, for example 0h 5m 0s gives
			// a check every 300 seconds.
			yield return new WaitForSeconds(ScheduleCheckInfo.ToSeconds());
			
			CheckAttachedScheduledItems(DateTime.Now);
		}
	}
	
	public void CheckAttachedScheduledItems(DateTime currentTime)
	{
		List<iScheduleItem> _itemsArr = GetAttachedScheduleItems();
		
		foreach(iScheduleItem item in _itemsArr)
		{
			if (ScheduledItemCanRunAtThisTime(item, currentTime))
			{
				item.PerformScheduledTask();
				
				// The run time is saved only after the task returns.
				SaveRunTimeForItem(item, currentTime);
			}
		}
	}

    List<iScheduleItem> GetAttachedScheduleItems()
    {
		List<iScheduleItem> ret = new List<iScheduleItem>();

        MonoBehaviour[] comps = GetComponents<MonoBehaviour>();
        if (comps != null)
        {
            for (int i = 0; i < comps.Length; i++)
            {
                // Matches the interface by its name string.
                if (comps[i].GetType().GetInterface("iScheduleItem") != null)
                {
                    ret.Add((iScheduleItem)comps[i]);
                }
            }
        }
        
		return ret;
	}
	
	public static string GetPlayerPrefsStringForItem(iScheduleItem item)
	{
		string ret = null;
		
		if (item != null)
		{
			ret = string.Format("{0}.{1}",PLAYERPREFS_KEY, item.GetScheduleName());
		}
		
		return ret;
	}
	
	static DateTime LastRunTimeForScheduledItem(iScheduleItem item)
	{
		// A missing key yields an empty string, which fails to parse, so ticks become 0. That is
		// DateTime.MinValue, which counts as never run.
		string _playerPrefsStr = PlayerPrefs.GetString(GetPlayerPrefsStringForItem(item));

		long _playerPrefVal;
		if (!long.TryParse(_playerPrefsStr, out _playerPrefVal))
		{
			_playerPrefVal = 0;
		}
		
		return new DateTime(_playerPrefVal);
	}
	
	static void SaveRunTimeForItem(iScheduleItem item, DateTime runTime)
	{
		PlayerPrefs.SetString(GetPlayerPrefsStringForItem(item), runTime.Ticks.ToString());
		
		PlayerPrefs.Save();
	}
	
	static bool ScheduledItemHasRunToday(iScheduleItem item, DateTime currentTime)
	{
		bool ret = false;
		
		if (item != null)
		{
			DateTime _lastRunForItem = LastRunTimeForScheduledItem(item);
			
			// Both tests are needed. A last run at 23:00 with the current time at 01:00 is under a
			// day ago but on a different DayOfYear, so the item may run again. The same DayOfYear
			// a year later fails the TotalDays test.
			if ((currentTime - _lastRunForItem).TotalDays < 1 && currentTime.DayOfYear == _lastRunForItem.DayOfYear)
			{
				ret = true;
			}
		}
		
		return ret;
	}
	
	static bool ScheduledItemCanRunAtThisTime(iScheduleItem item, DateTime currentTime)
	{
		bool ret = false;
		
		if (item != null && !ScheduledItemHasRunToday(item, currentTime))
		{
			ScheduleInfo _info = item.GetScheduleInfo();
			
			// Compares hour, then minute, then second. For a target of 9:30:00, both 9:30:00 and
			// 14:00:00 pass and 9:29:59 fails, so the item runs at the first check after its time.
			if (currentTime.Hour > _info.Hour ||
				(currentTime.Hour == _info.Hour && (currentTime.Minute > _info.Minute ||
				(currentTime.Minute == _info.Minute && currentTime.Second >= _info.Second))))
			{
				ret = true;
			}
		}
		
		return ret;
	}
}
