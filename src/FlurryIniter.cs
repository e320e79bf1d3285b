/*
 * Starts one Flurry Analytics session per run. The static flag makes later instances, in any
 * scene, skip the start.
 */
using UnityEngine;

public class FlurryIniter : MonoBehaviour
{
	public string _key = "YOUR_FLURRY_API_KEY";
	
	private static bool _initialised = false;
	
	void Start()
	{
		if( !_initialised )
		{
			_initialised = true;
			FlurryBinding.startSession( _key );
			FlurryBinding.setSessionReportsOnPauseEnabled( true );
			FlurryBinding.setSessionReportsOnCloseEnabled( true );
		}
	}
}
