/*
 * When the component starts, checks the device against the shadow, camera and gyroscope requirements
 * ticked on it and stores the result in the static didPassTest. Because that flag is static,
 * several filters overwrite one another and the last Start to run wins.
 */
using UnityEngine;

public class EEDeviceFilter: MonoBehaviour
{
	[HideInInspector]
	public static bool didPassTest;
	
	public bool doesRequireShadows = false;
	public bool doesRequireGyroScope = false;
	public bool doesRequireCamera = false;
	
	static bool camera_devicesCalculated = false;
	static bool camera_HasCameraDevice = false;
	
	void Start()
	{
		didPassTest = DoesDevicePassRequirements();
	}
	public bool DoesDevicePassRequirements()
	{
		bool ret = true;
		//----[Check shadows]--------
		if( doesRequireShadows && !CanRenderShadows() )
		{
			{
				ret = false;
				return ret;
			}
		}
		
		//----[Check camera]---------
		if( doesRequireCamera && !DoesHaveCamera() )
		{
			return false;
		}
		
		//----[Check gyro]-----------
		if( doesRequireGyroScope && !DoesHaveGyroScope() )
		{
			{
				ret = false;
				return ret;
			}
		}
		
		return ret;
	}
	
	public static bool CanRenderShadows()
	{
		if( SystemInfo.supportsShadows )
		{
			return true;
		}
		
		return false;
	}
	
	public static bool DoesHaveCamera()
	{
		// Camera presence is looked up once and cached in statics for the rest of the run, so a
		// camera added or removed later is not seen.
		if( !camera_devicesCalculated )
		{
			WebCamDevice[] webCams = WebCamTexture.devices;
			if( webCams != null && webCams.Length > 0 )
			{
				camera_HasCameraDevice = true;
			}
			else
			{
				camera_HasCameraDevice = false;
			}
			
			camera_devicesCalculated = true;
		}
		
		return camera_HasCameraDevice;
	}
	
	public static bool DoesHaveGyroScope()
	{
		if( SystemInfo.supportsGyroscope )
		{
			return true;
		}
		
		return false;
	}
}
