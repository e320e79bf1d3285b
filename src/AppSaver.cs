/*
 * Stores ints and floats in PlayerPrefs under keys made of projectName, module and request name
 * joined by underscores, and writes to disk after every save. All methods are static but read
 * projectName from the Instance set in Awake, so that object must have awoken first.
 */
using UnityEngine;

public class AppSaver : MonoBehaviour {
	
	public static AppSaver Instance;
	public string projectName;
	
	void Awake()
	{
		Instance = this;
	}
	
	public static int LoadIntValue(string modname,string requestname)
	{
		int value = 0;
		// A missing key and a stored zero both give 0.
		if(PlayerPrefs.GetInt(Instance.projectName + "_" + modname + "_" +requestname) != 0)
		{
			value = PlayerPrefs.GetInt(Instance.projectName + "_" + modname + "_" +requestname);
			return value;
		}

		return value;
	}
	
	public static float LoadFloatValue(string modname,string requestname)
	{
		float value = 0;
		string key = Instance.projectName + "_" + modname + "_" +requestname;
		if(DoesPrefExist(modname, requestname))
		{
			Debug.LogWarning("Returning value for : " + key);
			value = PlayerPrefs.GetFloat(key);
			return value;
		}

		return value;
	}
	
	
	public static void SaveFloatValue(string modname , string requestname , float val)
	{
		PlayerPrefs.SetFloat(Instance.projectName + "_" + modname + "_" +requestname , val);
		PlayerPrefs.Save();
	}
	
	public static void SaveIntValue(string modname , string requestname , int val)
	{
		PlayerPrefs.SetInt(Instance.projectName + "_" + modname + "_" +requestname , val);
		PlayerPrefs.Save();
	}
	
	public static bool DoesPrefExist(string modname , string requestname)
	{
		// For projectName P, module zaldefenAR_ and game Moles the key is P_zaldefenAR__Moles.
		string key = Instance.projectName + "_" + modname +"_"+requestname;
		if(PlayerPrefs.HasKey(key))
		{
			Debug.LogWarning("Pref Exist for : " + key);
			return true;
		}
		
		return false;
	}
}
