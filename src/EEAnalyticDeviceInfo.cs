/*
 * Reads the platform, model and OS from Unity's Application and SystemInfo into a struct for
 * analytics. It also offers static getters for memory, CPU and graphics figures.
 */
using UnityEngine;

public struct EEAnalyticDeviceInfo
{
	public string UniqueID;
	public string Platform;
	public string Model;
	public string Generation;
	public string OS;

	public static EEAnalyticDeviceInfo StandardDeviceInfo
	{
		get
		{
			// Every field of this struct local must be assigned before the return, so a new field
			// needs a line here. UniqueID stays empty for callers to fill, as
			// EECustomAnalyticInterface.GetDeviceInfo does.
			EEAnalyticDeviceInfo deviceInfo;
			deviceInfo.UniqueID = string.Empty;
			deviceInfo.Platform = DevicePlatform;
			deviceInfo.Model = DeviceModel;
			deviceInfo.Generation = DeviceGeneration;
			deviceInfo.OS = DeviceOS;
			return deviceInfo;
		}
	}

	public static string DevicePlatform
	{
		get
		{
			return Application.platform.ToString();
		}
	}

	public static string DeviceModel
	{
		get
		{
			return SystemInfo.deviceModel;
		}
	}

	public static string DeviceGeneration
	{
		get
		{
			return string.Empty;
		}
	}

	public static string DeviceOS
	{
		get
		{
			return SystemInfo.operatingSystem;
		}
	}

	public static int TotalMemory
	{
		get
		{
			return SystemInfo.systemMemorySize;
		}
	}

	public static long TotalUsedMemory
	{
		get
		{
			// Bytes on the managed heap, read without forcing a garbage collection.
			return System.GC.GetTotalMemory(false);
		}
	}

	public static int ProcessorCount
	{
		get
		{
			return SystemInfo.processorCount;
		}
	}

	public static string ProcessorType
	{
		get
		{
			return SystemInfo.processorType;
		}
	}

	public static int PixelFillrate
	{
		get
		{
			return SystemInfo.graphicsPixelFillrate;
		}
	}

	public static int ShaderLevel
	{
		get
		{
			return SystemInfo.graphicsShaderLevel;
		}
	}

	public static bool SupportShadows
	{
		get
		{
			return SystemInfo.supportsShadows;
		}
	}
}
