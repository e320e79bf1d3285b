/*
 * Rotates this transform about axis by speed degrees per second. With steps at 0 it turns smoothly
 * every frame; otherwise rotation accumulates in timer and is applied in jumps of exactly steps
 * degrees.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class SimpleSpinner : MonoBehaviour
	{
		public float steps = 0;
		public Vector3 axis;
		public float speed = -50;
		public bool aroundLocal = true;
	
		private float timer;
		
		private void Update()
		{
			timer += Time.deltaTime * speed;

			float _moveBy = 0f;

			if (steps == 0)
			{
				_moveBy = timer;
				
				timer = 0;
			}
			else
			{
				if (steps < 0)
				{
					steps = Mathf.Abs(steps);
				}
				
				// Example: steps 15, speed -50. After about 0.3 s timer passes -15, so the object
				// turns -15 degrees in one jump.
				if (Mathf.Abs(timer) > steps)
				{
					_moveBy = (timer < 0) ? -steps : steps;

					timer = FloatHelper.MoveToValue(0, timer, steps);
				}
			}
			
			if (aroundLocal)
			{
				transform.Rotate(axis, _moveBy, Space.Self);
			}
			else
			{
				transform.Rotate(axis, _moveBy, Space.World);
			}
		}
	}
}
