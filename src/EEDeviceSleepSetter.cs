/*
 * Holds an inspector flag, ShouldDeviceTimeout (default false), which Start reads once.
 */
using UnityEngine;

public class EEDeviceSleepSetter : MonoBehaviour
{
    public bool ShouldDeviceTimeout = false;

    void Start ()
    {
        if(ShouldDeviceTimeout)
        {

        }
    }
	
	void Update ()
    {
	}
}
