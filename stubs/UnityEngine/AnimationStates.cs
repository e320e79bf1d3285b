// Stand-in for Unity 4's legacy Animation: an instantiated copy keeps the original's clips and states.
using System.Linq;

namespace UnityEngine
{
	public partial class Animation
	{
		internal void CopyStatesTo(Animation copy)
		{
			copy.states.Clear();
			copy.states.AddRange(states.Select(s => new AnimationState { clip = s.clip, name = s.name, time = s.time, speed = s.speed, weight = s.weight, enabled = s.enabled, layer = s.layer, wrapMode = s.wrapMode }));
		}
	}
}
