using UnityEngine;

public class CameraTesting : MonoBehaviour
{
	public Camera CamToTest;
	public DepthTextureMode CamDepthMode;
	
	// Use this for initialization
	void Start ( )
	{
		if ( CamToTest == null ) CamToTest = Camera.main;
	}
	
	// Update is called once per frame
	void Update ( )
	{
		if ( CamToTest.depthTextureMode != CamDepthMode )
			CamToTest.depthTextureMode = CamDepthMode;
	}
}
