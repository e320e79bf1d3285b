/*
 * Keeps a pool of wall cube animations split between an inactive list and an active list, and
 * moves cubes between them through a small state machine. The idle state keeps about a quarter of
 * the pool animating and reclaims finished cubes. The reset state stops every active cube and
 * returns it to the inactive list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Interface.Core;

namespace Interface
{
	public class WallCubesManagerBehaviour : StateBehaviour
	{
		#region Inspector Vars
		public Transform ContentParentTransform;

		public List<PausedLinearMovementAnimtionBehaviour> InactiveCubes = new List<PausedLinearMovementAnimtionBehaviour>();
		public List<PausedLinearMovementAnimtionBehaviour> CurrentlyActiveCubes = new List<PausedLinearMovementAnimtionBehaviour>();
		#endregion

		void Awake()
		{

		}

		void Start ()
		{

		}

		
		public void AddWallCube(GameObject toAdd)
		{
			if (toAdd != null)
			{
				var anim = toAdd.GetComponent<PausedLinearMovementAnimtionBehaviour>();

				// Only objects carrying the animation component are taken, and a cube already in
				// either list is not added twice.
				if (anim != null && !InactiveCubes.Contains(anim) && !CurrentlyActiveCubes.Contains(anim))
				{
					InactiveCubes.Add(anim);
				}
			}
		}

		public void Stop()
		{
			state = new WallCubeResetState(this);
		}

		public void StartIdle()
		{
			state = new WallCubeIdleState(this);
		}



		#region State Machine

		public class WallCubeNothingState : State 
		{
			WallCubesManagerBehaviour m_parent;

			public WallCubeNothingState(WallCubesManagerBehaviour parent)
			{
				m_parent = parent;
			}
		}

		public class WallCubeResetState : State 
		{
			private WallCubesManagerBehaviour m_parent;
			public WallCubeResetState(WallCubesManagerBehaviour parent)
			{
				m_parent = parent;
			}
			
			override internal void Update()
			{
				// Each active cube is reset and moved to the inactive list; the active list is
				// emptied afterwards, because removing entries inside the foreach would throw.
				foreach (var cube in m_parent.CurrentlyActiveCubes)
				{
					cube.Reset();
					m_parent.InactiveCubes.Add(cube);
				}

				while(m_parent.CurrentlyActiveCubes.Count > 0)
				{
					m_parent.CurrentlyActiveCubes.RemoveAt(0);
				}
				// Switching to the nothing state makes the reset run for a single frame.
				m_parent.state = new WallCubeNothingState(m_parent);
			}
		}
		
		public class WallCubeIdleState : State
		{
			private WallCubesManagerBehaviour m_parent;
			public WallCubeIdleState(WallCubesManagerBehaviour parent)
			{
				m_parent = parent;
			}
			
			override internal void Start()
			{
				// The target is a quarter of the whole pool, truncated: 10 cubes give 2.5, so 2.
				CalculatedMinCubes = (int)((m_parent.InactiveCubes.Count + m_parent.CurrentlyActiveCubes.Count) * ActiveCubeRatio);
			}

			const float ActiveCubeRatio = 0.25f;
			int CalculatedMinCubes; 
			override internal void Update()
			{
				for(int i = 0; i < m_parent.CurrentlyActiveCubes.Count; ++i)
				{
					var currRemove = -1;

					var cube = m_parent.CurrentlyActiveCubes[i];
					if (cube != null)
					{
						if (!cube.IsCurrentlyActive)
						{
							currRemove = i;
							m_parent.InactiveCubes.Add(cube);
						}
					}
					else
					{
						currRemove = i;
					}

					if(currRemove > -1)
					{
						m_parent.CurrentlyActiveCubes.RemoveAt(i);
						// Stepping back keeps the next entry, which has shifted into this index,
						// from being skipped.
						i--;
					}
				}

				// At most one cube starts per frame, and if the random pick is already active,
				// none starts this frame.
				if(m_parent.CurrentlyActiveCubes.Count < CalculatedMinCubes)
				{
					var rndIdx = UnityEngine.Random.Range(0, m_parent.InactiveCubes.Count);
					var target = m_parent.InactiveCubes[rndIdx];
					if (!target.IsCurrentlyActive)
					{
						target.StartIdle();
						m_parent.CurrentlyActiveCubes.Add(target);
						m_parent.InactiveCubes.Remove(target);
					}
				}
			}
		}
		#endregion
	}
}
