/*
 * Serializable data for animation events: each AnimEvent holds a function name, time, parameter
 * and clip name, and AnimationEventCombo groups them for one clip.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DORTANEX.Helper
{
	[System.Serializable]
	public class AnimEvent
	{
		public string functionName;
		public float functionTime;
		public string functionParameter;
		public string animClipName;
	}
	[System.Serializable]
	public class AnimationEventCombo
	{
		public string AnimationName;
		public AnimationClip AnimationClipToModify;
		public List<AnimEvent> AnimationEvents;
	}
}
