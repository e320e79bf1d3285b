using UnityEngine;

/*
 *	DeviceSpecHelper - For all of your device processing interests!
 *	Used to work out device scores and if the device supports different functionality.
 */

public class DeviceSpecHelper
{
    private struct DeviceSpecValues
    {
        public bool SupportsShadows;
        
        public bool HasCamera;
        
        public bool SupportsGyroscope;
        
        public int GraphicsShaderLevel;
        
        public int ProcessorCount;
        
        public static DeviceSpecValues CurrentDeviceValues
        {
            get
            {
                DeviceSpecValues toReturn;
                
                toReturn.SupportsShadows = DeviceSpecHelper.CanRenderShadows();
                toReturn.HasCamera = DeviceSpecHelper.DoesHaveCamera();
                toReturn.SupportsGyroscope = DeviceSpecHelper.DoesHaveGyroScope();
                toReturn.GraphicsShaderLevel = DeviceSpecHelper.GetShaderModel();
                toReturn.ProcessorCount = DeviceSpecHelper.GetProcessorCount();
                
                return toReturn;
            }
        }
        
        public static DeviceSpecValues iPhone4DeviceValues
        {
            get
            {
                DeviceSpecValues toReturn;
                
                toReturn.SupportsShadows = true;
                toReturn.HasCamera = true;
                toReturn.SupportsGyroscope = true;
                toReturn.GraphicsShaderLevel = Value_ShaderModel_Desired;
                toReturn.ProcessorCount = 1;
                
                return toReturn;
            }
        }
    }
    
    
    /* Scoreworth */
    private static float Worth_CanRenderShadows { get{ return 1.0f; } }
    private static float Worth_DoesHaveCamera { get{ return 0.0f; } }
    private static float Worth_DoesHaveGyro { get{ return 0.0f; } }
    private static float Worth_ProcessorCount_Min { get{ return 5.0f; } }
    private static float Worth_ProcessorCount_Desired { get{ return 3.0f; } }
    private static float Worth_ShaderModel_Min { get{ return 3.0f; } }
    private static float Worth_ShaderModel_Desired { get{ return 1.0f; } }
    
    /* Value Requirements */
    private static int Value_ProcessorCount_Min { get{ return 2; } }
    private static int Value_ProcessorCount_Desired { get{ return 4; } }
    private static int Value_ShaderModel_Min { get{ return 20; } }
    private static int Value_ShaderModel_Desired { get{ return 30; } }
    
    /* If a score cannot be rendered, a divide by 0 error occurs */
    private static float TotalPossibleScore
    {
        get
        {
            float toReturn = 0.0f;
            
            toReturn += Worth_CanRenderShadows;
            toReturn += Worth_DoesHaveCamera;
            toReturn += Worth_DoesHaveGyro;
            toReturn += Worth_ProcessorCount_Min;
            toReturn += Worth_ProcessorCount_Desired;
            toReturn += Worth_ShaderModel_Min;
            toReturn += Worth_ShaderModel_Desired;
            
            return (toReturn != 0.0f ? toReturn : 1.0f);
        }
    }
    
    /// <summary>
    /// Get the normalised device score for our current device. This is calculated as
    /// a total of the stats our current device has achieved over the TotalPossibleScore
    /// </summary>
    /// <returns>The device score.</returns>
    public static float GetDeviceScore()
    {
        return CalculateDeviceScore(DeviceSpecValues.CurrentDeviceValues);
    }
    
    /// <summary>
    /// Gets the iphone4 device score.
    /// </summary>
    /// <returns>The iphone4 device score.</returns>
    public static float GetIphone4DeviceScore()
    {
        return CalculateDeviceScore(DeviceSpecValues.iPhone4DeviceValues);
    }
    
    /* Calculates the device score from specific values */
    private static float CalculateDeviceScore(DeviceSpecValues withValues)
    {
        float toReturn = 0.0f;
        
        toReturn += (withValues.SupportsShadows) ? Worth_CanRenderShadows : 0.0f;
        toReturn += (withValues.HasCamera) ? Worth_DoesHaveCamera : 0.0f;
        toReturn += (withValues.SupportsGyroscope) ? Worth_DoesHaveGyro : 0.0f;
        toReturn += (withValues.ProcessorCount >= Value_ProcessorCount_Min) ? Worth_ProcessorCount_Min : 0.0f;
        toReturn += (withValues.ProcessorCount >= Value_ProcessorCount_Desired) ? Worth_ProcessorCount_Desired : 0.0f;
        toReturn += (withValues.GraphicsShaderLevel >= Value_ShaderModel_Min) ? Worth_ShaderModel_Min : 0.0f;
        toReturn += (withValues.GraphicsShaderLevel >= Value_ShaderModel_Desired) ? Worth_ShaderModel_Desired : 0.0f;
        
        return (toReturn / TotalPossibleScore);
    }
    
    /// <summary>
    /// True for a device that scores no better than the minimum device (an iPhone 4), for which layouts are kept small.
    /// </summary>
    public static bool MeetsMinimumSpecsForLayout()
    {
        return GetDeviceScore() <= GetIphone4DeviceScore();
    }

    /* Check if device supports rendering of shadows */
    public static bool CanRenderShadows()
    {
        return SystemInfo.supportsShadows;
    }
    
    private static bool cameraDevices_Calculated = false;
    private static bool cameraDevices_Value;
    /* Check if device has a camera */
    public static bool DoesHaveCamera()
    {
        if(cameraDevices_Calculated == false)
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            cameraDevices_Value = devices == null || devices.Length == 0 ? false : true;
            cameraDevices_Calculated = true;
        }
        
        return cameraDevices_Value;
    }
    
    /* Does device have gyroscope capabilities */
    public static bool DoesHaveGyroScope()
    {
        return SystemInfo.supportsGyroscope;
    }
    
    /* Processor Count */
    public static int GetProcessorCount()
    {
        return SystemInfo.processorCount;
    }
    
    /* Graphics Shader Level */
    public static int GetShaderModel()
    {
        return SystemInfo.graphicsShaderLevel;
    }
}
