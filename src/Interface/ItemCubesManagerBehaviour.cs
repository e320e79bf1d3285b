/*
 * Moves a ring of item cubes around a pivot through a small state machine. Awake builds a pitch,
 * roll and yaw chain of empty child objects, and the innermost one becomes the content parent.
 * AddItemCube records each cube with its position in that node's space, and the angle methods turn
 * one node of the chain each. Start and Stop install the do-nothing state. StartSineIdle installs
 * a state that, every frame, places each recorded cube at Radius around the pivot, bobs it on a
 * fading-in sine wave and points it along world forward.
 */
using UnityEngine;
using System.Collections.Generic;

using Interface.Core;

namespace Interface
{
	public class ItemCubesManagerBehaviour : StateBehaviour
	{
		#region Private vars
		/// <summary>
		/// These are the axis nodes that the angle methods rotate; SetupTransforms points any
		/// missing one at this object's own transform.
		/// </summary>
		private Transform PitchTransform;
		private Transform YawTransform;
		private Transform RollTransform;
		#endregion

		#region Inspector Vars
		public Transform ContentParentTransform;

		/// <summary>
		/// Holds one entry per added cube, and a cube's index in this list sets its phase in the
		/// sine wave, so order matters.
		/// </summary>
		public List<TransformPositionRotation> ItemCubeLocalPositions = new List<TransformPositionRotation>();
		/// <summary>
		/// Sets the horizontal distance from the pivot when the sine state positions cubes; at 0
		/// only the vertical offset remains.
		/// </summary>
		public float Radius = 0;

		#region Test Vars
		public bool TestIgnoreY = false;
		public Vector3 TestVector = new Vector3(0.0f, 1.0f, 1.0f);
		public bool TestRelativeToRadius =  true;
		#endregion
		#endregion

		void Awake()
		{
			SetupTransforms();
		}
		// Use this for initialization
		void Start ()
		{
			state = new ItemCubeNothingState(this);
		}

		/// <summary>
		/// Nests pitch under this object, roll under pitch and yaw under roll, so the yaw node's
		/// rotation combines all three, with pitch outermost.
		/// </summary>
		public void SetupTransforms()
		{
			const string PitchName = "ItemCubePitch";
			const string RollName = "ItemCubeRoll";
			const string YawName = "ItemCubeYaw";

			GameObject pitchObj = new GameObject(PitchName);
			GameObject rollObj = new GameObject(RollName);
			GameObject yawObj = new GameObject(YawName);

			pitchObj.transform.parent = this.transform;
			
			rollObj.transform.parent = pitchObj.transform;
			
			yawObj.transform.parent = rollObj.transform;

			ZeroOutTransform(pitchObj.transform);
			ZeroOutTransform(rollObj.transform);
			ZeroOutTransform(yawObj.transform);

			// The yaw node is both the content parent and the yaw axis; as the innermost node,
			// content-space coordinates turn with every angle.
			SetupTransforms(yawObj.transform, pitchObj.transform, yawObj.transform, rollObj.transform);
		}

		public void SetupTransforms(Transform withContentParentTransform, Transform withPitchTransform, Transform withYawTransform, Transform withRollTransform)
		{
			// A null argument falls back to this object's transform, so afterwards none of the
			// fields is null and the angle methods would rotate this object itself.
			ContentParentTransform = withContentParentTransform != null ? withContentParentTransform : this.transform;
			PitchTransform = withPitchTransform != null ? withPitchTransform : this.transform;
			YawTransform = withYawTransform != null ? withYawTransform : this.transform;
			RollTransform = withRollTransform != null ? withRollTransform : this.transform;
		}


		public void AddItemCube(GameObject toAdd)
		{
			// A null cube, or a cube added before any content parent exists, is skipped without
			// notice.
			if (toAdd != null && ContentParentTransform != null)
			{
				var t = toAdd.transform;
				// The position is stored in content-parent space, but the rotation stays in world
				// space, as captured at the moment of adding.
				var localPos = ContentParentTransform.InverseTransformPoint(t.position);
				var localRot = t.rotation;


				ItemCubeLocalPositions.Add(new TransformPositionRotation(t, localPos, localRot));
			}
		}

		public void Stop()
		{
			state = new ItemCubeNothingState(this);
		}

		#region Transform getters
		public Transform GetPitchTransform()
		{
			return PitchTransform;
		}

		public Transform GetYawTransform()
		{
			return YawTransform;
		}

		public Transform GetRollTransform()
		{
			return RollTransform;
		}
		#endregion

		#region Incrementers
		public void IncrementRotations(float pitchDegrees, float yawDegrees, float rollDegrees)
		{
			IncrementPitch(pitchDegrees);
			IncrementYaw(yawDegrees);
			IncrementRoll(rollDegrees);
		}

		public void IncrementPitch(float byDegrees)
		{
			if (PitchTransform != null)
			{
				// RotateAroundLocal takes radians, hence the Deg2Rad conversion; the turn is added
				// to the current local rotation.
				PitchTransform.RotateAroundLocal(Vector3.right, byDegrees * Mathf.Deg2Rad);
			}
		}

		/// <summary>
		/// Clearing the local rotation first makes the angle absolute: SetPitch(30) after
		/// IncrementPitch(10) leaves 30, not 40.
		/// </summary>
		public void SetPitch(float toDegrees)
		{
			if (PitchTransform != null)
			{
				PitchTransform.localRotation = Quaternion.identity;
				IncrementPitch(toDegrees);
			}
		}

		public float GetPitch()
		{
			if (PitchTransform != null)
			{
				// Euler angles come back in the 0 to 360 range, so SetPitch(-30) reads back as
				// 330.
				return PitchTransform.localRotation.eulerAngles.x;
			}
			return 0.0f;
		}

		public void IncrementYaw(float byDegrees)
		{
			if (YawTransform != null)
			{
				YawTransform.RotateAroundLocal(Vector3.up, byDegrees * Mathf.Deg2Rad);
			}
		}

		public void SetYaw(float toDegrees)
		{
			if (YawTransform != null) {
				YawTransform.localRotation = Quaternion.identity;
				IncrementYaw (toDegrees);	
			}
		}

		public float GetYaw()
		{
			if (YawTransform != null)
			{
				return YawTransform.localRotation.eulerAngles.y;
			}
			
			return 0.0f;
		}

		public void IncrementRoll(float byDegrees)
		{
			if (RollTransform != null)
			{
				RollTransform.RotateAroundLocal(Vector3.forward, byDegrees * Mathf.Deg2Rad);
			}
		}

		public void SetRoll(float toDegrees)
		{
			if (RollTransform != null)
			{
				RollTransform.localRotation = Quaternion.identity;
				IncrementRoll(toDegrees);
			}
		}

		public float GetRoll()
		{
			if (RollTransform != null)
			{
				return RollTransform.localRotation.eulerAngles.z;
			}
			
			return 0.0f;
		}

		public void ResetRotations()
		{
			ResetPitch();
			ResetYaw();
			ResetRoll();
		}

		public void ResetPitch()
		{
			// These three dereference the fields without a null check, so they rely on
			// SetupTransforms having run.
			PitchTransform.localRotation = Quaternion.identity;
		}

		public void ResetYaw()
		{
			YawTransform.localRotation = Quaternion.identity;
		}

		public void ResetRoll()
		{
			RollTransform.localRotation = Quaternion.identity;
		}
		#endregion

		#region Util
		private void ZeroOutTransform(Transform toAffect)
		{
			if (toAffect != null)
			{
				toAffect.transform.localPosition = Vector3.zero;
				toAffect.transform.localRotation = Quaternion.identity;
				toAffect.transform.localScale = Vector3.one;
			}
		}
		#endregion


		#region State Machine
		public void StartSineIdle()
		{
			state = new ItemCubeSineWaveState(this);
		}

		public void StartTestIdle()
		{
			state = new ItemCubeEffectTesterState(this);
		}

		private void MoveCubesRelativeToOrigin(Vector3 byAmount, bool depthRelativeToRadius = true, bool ignoreYInDepthCalculation = true)
		{
			foreach (var positions in ItemCubeLocalPositions)
			{
				MoveCubeRelativeToOrigin(positions, byAmount, depthRelativeToRadius, ignoreYInDepthCalculation);
			}
		}

		/// <summary>
		/// Builds the offset from the stored direction. With depthRelativeToRadius the result
		/// replaces the cube's local position; otherwise it is added, so repeated calls accumulate.
		/// </summary>
		private void MoveCubeRelativeToOrigin(TransformPositionRotation cubeData, Vector3 byAmount, bool depthRelativeToRadius = true, bool ignoreYInDepthCalculation = true)
		{
			if (cubeData != null)
			{
				var dirTowardsOrigin = cubeData.position.normalized;
				// Y is zeroed after normalizing, so the horizontal part is shorter than one when
				// the cube was recorded off the pivot's level: a stored (3,4,0) gives (0.6,0,0).
				dirTowardsOrigin.y = ignoreYInDepthCalculation ? 0.0f : dirTowardsOrigin.y;
				var offsetDir = dirTowardsOrigin;
				// For example, with depthRelativeToRadius, z = 1 and Radius = 2, (0.6,0,0) becomes
				// (1.2,0,0).
				offsetDir *= depthRelativeToRadius ? byAmount.z * Radius : byAmount.z;
				// byAmount.y is applied along world up converted into content-parent space, so the
				// bob stays vertical in the world however the chain is rotated.
				offsetDir += ContentParentTransform.InverseTransformDirection(Vector3.up).normalized * byAmount.y;
				if(depthRelativeToRadius)
				{
					 cubeData.transform.localPosition = offsetDir;
				}
                else
				{
					cubeData.transform.localPosition += offsetDir;
				}
			}
		}

		private void MakeCubesFaceDirection(TransformPositionRotation cubeData,  Vector3 facingDirection, bool relativeToPivot)
		{
			foreach (var positions in ItemCubeLocalPositions)
			{
				MakeCubeFaceDirection(positions, facingDirection, relativeToPivot);

			}
		}

		/// <summary>
		/// Without relativeToPivot the given vector becomes the cube's world forward. With it, z
		/// scales the horizontal direction from the cube to the content parent, and x and y are
		/// added unchanged.
		/// </summary>
		private void MakeCubeFaceDirection(TransformPositionRotation cubeData,  Vector3 facingDirection, bool relativeToPivot)
		{
			if (cubeData != null)
			{
				var facingDir = facingDirection;
				if (relativeToPivot)
				{
					var dirTowardsOrigin = (ContentParentTransform.position - cubeData.transform.position).normalized;
					dirTowardsOrigin.y = 0.0f;
					facingDir = dirTowardsOrigin * facingDirection.z;
					facingDir += new Vector3(facingDirection.x, facingDirection.y, 0.0f);
				}
				cubeData.transform.forward = facingDir;
			}
		}

		private void RotateCubes(Quaternion toRot, bool relativeToPivot)
		{
			foreach (var cube in ItemCubeLocalPositions)
			{
				RotateCube(cube, toRot, relativeToPivot);
			}
		}

		private void RotateCube(TransformPositionRotation cubeData, Quaternion toRot, bool relativeToPivot)
		{
			if (cubeData != null)
			{
				// relativeToPivot selects the cube's local rotation; otherwise its world rotation
				// is set.
				if (!relativeToPivot)
				{
					cubeData.transform.rotation = toRot;
				}
				else{
					cubeData.transform.localRotation = toRot;
				}
			}
		}

		public class ItemCubeIdleState : State
		{
			private ItemCubesManagerBehaviour m_parent;
			public ItemCubeIdleState(ItemCubesManagerBehaviour parent)
			{
				m_parent = parent;
			}

			override internal void Update()
			{
				
			}
		}

		/// <summary>
		/// Each frame this places the cubes at Radius around the pivot with a vertical sine offset,
		/// whose amplitude ramps from zero up to Amplitude.
		/// </summary>
		public class ItemCubeSineWaveState : State
		{
			ItemCubesManagerBehaviour m_parent;

			#region Settings
			const float Amplitude = 0.3f;
			const float Frequency = 5.0f;
			const float CubeWaveRatio = 2.0f;

			#region Fade in
			const float AmplitudeFadeInDuration = 1.0f;
			const float AmplitudeFadeInDelay = 0.0f;
			#endregion
			#endregion
			float amplitudeFadeStartTime;
			float amplitudeLerpVal;
			public ItemCubeSineWaveState(ItemCubesManagerBehaviour parent)
			{
				m_parent = parent;
			}
			
			override internal void Start()
			{
				// Real time since startup marks the start of the fade, so the ramp ignores
				// Time.timeScale even though the wave itself uses Time.time.
				amplitudeFadeStartTime = Time.realtimeSinceStartup;
			}

			override internal void Update()
			{
				// The fade fraction is clamped to 0..1, so half a second after Start the amplitude
				// is 0.3 × 0.5 = 0.15.
				amplitudeLerpVal = (Time.realtimeSinceStartup - amplitudeFadeStartTime) / AmplitudeFadeInDuration;
				amplitudeLerpVal = Mathf.Clamp01(amplitudeLerpVal);
				// Sets the phase spacing per cube: with 4 cubes it is π/2, and CubeWaveRatio
				// doubles it to π, so neighbouring cubes move in opposite directions.
				var sinRadiusBetweenEachCube = 2.0f * Mathf.PI / m_parent.ItemCubeLocalPositions.Count;
				var amplitude = Amplitude * amplitudeLerpVal;
				
				var scaledTime = Time.time * Frequency;
				for(int i = 0; i < m_parent.ItemCubeLocalPositions.Count; ++i)
				{
					var cube = m_parent.ItemCubeLocalPositions[i];
					if (cube != null)
					{
						var wavefunc = amplitude * Mathf.Sin(scaledTime + CubeWaveRatio * i * sinRadiusBetweenEachCube);
						var offset = new Vector3(0.0f, wavefunc , 1.00f);
						
						// A z of 1 scales the horizontal direction by Radius, and y carries the
						// wave height.
						m_parent.MoveCubeRelativeToOrigin(cube, offset, true, true);
						// Each cube points along world forward rather than turning toward the
						// pivot.
						m_parent.MakeCubeFaceDirection(cube, Vector3.forward, false);
					}
				}
			}
		}

		public class ItemCubeEffectTesterState : State
		{
			ItemCubesManagerBehaviour m_parent;

			public ItemCubeEffectTesterState(ItemCubesManagerBehaviour parent)
			{
				m_parent = parent;
			}

			/// <summary>
			/// Walks the cubes every frame without changing them.
			/// </summary>
			override internal void Update()
			{
				for(int i = 0; i < m_parent.ItemCubeLocalPositions.Count; ++i)
				{
					var cube = m_parent.ItemCubeLocalPositions[i];
					if (cube != null)
					{
					}

				}
			}
		}

		/// <summary>
		/// Overrides nothing; it is used as both the starting and the stopped state.
		/// </summary>
		public class ItemCubeNothingState : State
		{
			ItemCubesManagerBehaviour m_parent;

			public ItemCubeNothingState(ItemCubesManagerBehaviour parent)
			{
				m_parent = parent;
			}
		}
		#endregion
	}
}
