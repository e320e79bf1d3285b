/*
 * Whenever ShouldRenderDepth is set, Update renders the camera's view with DepthShader. It does
 * this through a hidden child camera that copies this camera's settings before every render.
 */
using UnityEngine;

using DORTANEX.Helper;

[RequireComponent(typeof(Camera))]
public class SimpleDOF : MonoBehaviour
{
	public bool ShouldRenderDepth = false;
	public Shader DepthShader;

	private Camera depthCam = null;

	private void Update()
	{
		if(ShouldRenderDepth)
		{
			this.RenderDepth();
		}
	}

	private void RenderDepth()
	{
		initDepthCamera();

		Debug.Log("RenderDepth");
		// An empty replacement tag renders every object with DepthShader.
		depthCam.RenderWithShader(DepthShader, string.Empty);
	}

	private void initDepthCamera()
	{
		if (null == depthCam)
		{
			GameObject depth = new GameObject("DepthCamera", typeof(Camera));
			depth.transform.parent = transform;
			depth.transform.localPosition = Vector3.zero;
			depth.transform.localRotation = Quaternion.identity;
			depthCam = depth.camera;
		}

		depthCam.CopyFrom(camera);
		depthCam.depthTextureMode = DepthTextureMode.Depth;
		// Disabled so it renders only when RenderWithShader is called, not as part of normal
		// camera rendering.
		depthCam.enabled = false;
	}
}
