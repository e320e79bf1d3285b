/*
 * Rotates a camera from the device gyroscope and lets a 360 texture be set on the child object
 * named 360sphere.
 */
using UnityEngine;
namespace Interface{
	public class GyroControllerBehaviour : MonoBehaviour {
		
		public Texture texture
		{
			set{ transform.FindChild("360sphere").renderer.material.mainTexture = value; }
		}
		
		private Gyroscope gyro;
		public Camera GyroCamera;
		
		/// <summary>
		/// Multiplied after the gyro attitude each frame; this quaternion is a 180 degree turn
		/// about the z axis.
		/// </summary>
		private Quaternion m_calibration = new Quaternion(0, 0, 1, 0);
		// Use this for initialization
		void Start (){
			gyro = Input.gyro;
			gyro.enabled = true;
			if(GyroCamera == null) GyroCamera = Camera.mainCamera;
			
			GyroCamera.transform.position = transform.position;
			GyroCamera.transform.rotation = transform.rotation;
		}
		
		// Update is called once per frame
		void Update (){
			GyroCamera.transform.localRotation = gyro.attitude * m_calibration;
		}
	}
}
