/*
 * Sets the kick strength. Each frame the phase advances 2 degrees, powerBarValue becomes the
 * absolute sine of it, and the meter's y scale follows. Controller reads powerBarValue when the
 * player taps.
 */
using UnityEngine;

public class PowerBar : MonoBehaviour {
	public float powerBarValue = 0f;
	public GameObject powerBarMeter;
	
	Vector3 powerBarScale = new Vector3(1f, 1f, 1f);
	private float powerBarSpeed = 2f;
	private float rot;
	
	// Update is called once per frame
	void Update () {
		rot += powerBarSpeed;
		if (rot > 360f) {
			rot -= 360f;
		}
		
		float rad = rot / 180f * Mathf.PI;
		// Taking the absolute value makes the strength rise from 0 to 1 and back every 180
		// degrees, which is 90 frames. At 30 degrees the value is 0.5.
		powerBarValue = Mathf.Abs(Mathf.Sin(rad));
		powerBarScale.y = powerBarValue;
		
		powerBarMeter.transform.localScale = powerBarScale;
	}
	
	
	public void RandomisePower(){
		
		// Starting at a random phase means each ball's bar opens at a different strength.
		rot = Random.Range(0, 360); 
	}

}
