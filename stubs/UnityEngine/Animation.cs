// Stand-in for Unity 4's legacy Animation: named states with time, length, speed and enabled; a
// played state ends after its clip's length (looping ones go on); queued states follow. Clip lengths
// come from the scene's set-up, and so do the clips' events, sent to the object's scripts as the
// time passes them. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public partial class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public partial class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time, speed = 1f, weight = 1f;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
		internal bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }
	}

	public partial class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<string> queue = new List<string>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		/// <summary>Host set-up: a clip of the given length under its name.</summary>
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode });
			if (this.clip == null) this.clip = clip;
		}
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in states) if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) s.enabled = false;
			state.enabled = true;
			state.time = state.speed < 0 && state.time <= 0 ? state.length : state.time >= state.length && !state.Loops ? 0f : state.time;
			return true;
		}
		/// <summary>Cross-fades are printed and played at once.</summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			Host.Print("animation cross-fade to " + animation + " over " + fadeLength + "s on " + name);
			Play(animation, mode);
		}
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
			else this.queue.Add(animation);
			return this[animation];
		}
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			Host.Print("animation cross-fade queued: " + animation + " over " + fadeLength + "s on " + name);
			return PlayQueued(animation, queue, mode);
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queue.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

		/// <summary>Advances the playing states by the frame's time; a state past its end stops, and the queue moves on.</summary>
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states.Where(s => s.enabled).ToList())
			{
				float before = s.time;
				s.time += deltaTime * s.speed;
				if (s.speed > 0) FireEvents(s, before, Mathf.Min(s.time, s.length));
				if (s.Loops) { if (s.wrapMode == WrapMode.Loop && s.length > 0) s.time = Mathf.Repeat(s.time, s.length); continue; }
				if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) { s.enabled = false; s.time = s.speed >= 0 ? s.length : 0; }
			}
			if (!isPlaying && queue.Count > 0) { string next = queue[0]; queue.RemoveAt(0); Play(next); }
		}
	}
}

namespace UnityEngine
{
	public partial class AnimationState
	{
		public static implicit operator bool(AnimationState state) { return state != null; }
	}

	public sealed partial class GameObject
	{
		public GameObject gameObject { get { return this; } }
		/// <summary>Unity 4: poses the object as the clip does at the time; nothing is drawn here.</summary>
		public void SampleAnimation(AnimationClip clip, float time) { }
	}

	public partial class Component
	{
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
	}

	public partial class Rigidbody
	{
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
	}

	public partial struct Matrix4x4
	{
		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s) { this = TRS(pos, q, s); }
	}

	public static partial class Debug
	{
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
	}
}

namespace UnityEngine
{
	/// <summary>A call a clip makes at its time: the named method of the animated object's scripts.</summary>
	public sealed partial class AnimationEvent
	{
		public float time;
		public string functionName, stringParameter;
	}

	public partial class AnimationClip
	{
		internal readonly System.Collections.Generic.List<AnimationEvent> clipEvents = new System.Collections.Generic.List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { clipEvents.Add(evt); }
	}

	public partial class Animation
	{
		/// <summary>Sends the events of the state's clip whose time lies in (from, to], or at the start.</summary>
		internal void FireEvents(AnimationState state, float from, float to)
		{
			foreach (AnimationEvent e in state.clip.clipEvents)
				if (e.time > from && e.time <= to || e.time == 0 && from == 0 && to > 0)
					Host.Send(gameObject, e.functionName, e.stringParameter);
		}
	}
}
