/*
 * Moves the object back and forth between startPoint and endPoint in local space. At each end it
 * rotates 180 degrees about flipAxis and negates the chosen scale axes before heading back. In
 * Start, startObject and endObject, when set, replace the points with their local positions.
 */
using UnityEngine;

public class Wombat : MonoBehaviour {

	public Transform startObject;
	public Vector3 startPoint;
	public Transform endObject;
	public Vector3 endPoint;
	public float speed;
	public Vector3 flipAxis;

	public bool flipScaleX;
	public bool flipScaleY;
	public bool flipScaleZ;

	float timer;

	bool isMovingRight = true;
	
	void Start ()
	{
		if(startObject != null)
		{
			startPoint = startObject.localPosition;
		}
		if(endObject != null)
		{
			endPoint = endObject.localPosition;
		}
	}
	
	void Update () 
	{
		if(isMovingRight == true)
		{
			// timer is the Lerp fraction and speed is the fraction covered per second, so one leg
			// takes 1/speed seconds, for example 2 s at speed 0.5. Lerp clamps the fraction to 1,
			// so the position reaches endPoint exactly and the equality check fires.
			timer += Time.deltaTime*speed;
			
			transform.localPosition = Vector3.Lerp(startPoint, endPoint, timer);
			
			if(transform.localPosition == endPoint)
			{
				transform.Rotate(flipAxis, 180);
				
				Vector3 _localscale = transform.localScale;
				if(flipScaleX == true)
				{
					_localscale.x = -_localscale.x;
				}
				if(flipScaleY == true)
				{
					_localscale.y = -_localscale.y;
				}
				if(flipScaleZ == true)
				{
					_localscale.z = -_localscale.z;
				}
				
				transform.localScale = _localscale;
				
				isMovingRight = false;
				
				// Restarts the fraction for the return leg; any overshoot past 1 is dropped.
				timer = 0;
			}
		}
		else
		{
			timer += Time.deltaTime*speed;
			
			transform.localPosition = Vector3.Lerp(endPoint, startPoint, timer);
			
			if(transform.localPosition == startPoint)
			{
				transform.Rotate(flipAxis, 180);
				
				Vector3 _localscale = transform.localScale;
				if(flipScaleX == true)
				{
					_localscale.x = -_localscale.x;
				}
				if(flipScaleY == true)
				{
					_localscale.y = -_localscale.y;
				}
				if(flipScaleZ == true)
				{
					_localscale.z = -_localscale.z;
				}
				
				transform.localScale = _localscale;
				
				isMovingRight = true;
				
				timer = 0;
			}
		}
	}
}
