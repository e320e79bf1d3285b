// Stand-in for the Unity 4 engine's core: the frame loop, message calls, coroutines, Invoke,
// deferred Destroy and scene loading, driven by the host program (player/). Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class YieldInstruction { }
	public sealed partial class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner; internal IEnumerator routine; internal bool done; internal object waiting;
		internal float resumeAt; internal int steppedFrame = -1;
	}
	public partial class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Here progress is only ever 0 or 1, and it jumps to 1 when LoadNow finishes. Unity's
		/// AsyncOperation also reports the values in between while the operation runs.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}

	/// <summary>The engine side that the host program drives: not part of Unity's API.</summary>
	public static partial class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour who, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingLevel; static AsyncOperation pendingOperation;

		/// <summary>The builder of the named scene's objects; null when the scene table lacks it.</summary>
		public static Func<string, Action> SceneBuilder = name => null;
		/// <summary>Where every printed line goes.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static float FrameStep = 1f / 30f;
		static int pendingIO;
		/// <summary>Runs background I/O (HTTP) that the frames wait for in real time while it is under way.</summary>
		public static System.Threading.Tasks.Task Background(Func<System.Threading.Tasks.Task> work)
		{
			System.Threading.Interlocked.Increment(ref pendingIO);
			return System.Threading.Tasks.Task.Run(async () => { try { await work(); } finally { System.Threading.Interlocked.Decrement(ref pendingIO); } });
		}

		public static void Print(string line) { Output(line); }
		internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }
		public static IReadOnlyList<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }
		internal static void Register(GameObject go) { if (assetDepth > 0) go.isAsset = true; else objects.Add(go); }

		// -- assets: prefabs and Resources ----------------------------------------------------
		static int assetDepth;
		static readonly Dictionary<string, Func<Object>> assetMakers = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>Builds a prefab: objects made by build are assets, outside every scene, and never woken.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			assetDepth++;
			try { return build(); } finally { assetDepth--; }
		}
		/// <summary>Registers what Resources.Load gives for a path; made on first load, then kept.</summary>
		public static void Asset(string path, Func<Object> make) { assetMakers[path] = make; assets.Remove(path); }
		internal static Object LoadAsset(string path)
		{
			if (!assets.TryGetValue(path, out Object found) && assetMakers.TryGetValue(path, out Func<Object> make))
			{
				found = assets[path] = make();
				if (found != null && string.IsNullOrEmpty(found.name)) found.name = path.Substring(path.LastIndexOf('/') + 1);
			}
			return found;
		}

		/// <summary>Instantiate: deep-clones a GameObject hierarchy (references inside it point at the clone), or copies an asset.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null) return original.CopyAsset();
			var map = new Dictionary<object, object>();
			GameObject copy = null;
			Build(() =>
			{
				copy = CloneTree(root.transform, null, map).gameObject;
				copy.name = root.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) { CopyFields(from, (Component)pair.Value, map); (from as Animation)?.CopyStatesTo((Animation)pair.Value); }
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			});
			return original is GameObject ? copy : (Object)map[original];
		}
		static Transform CloneTree(Transform from, Transform parent, Dictionary<object, object> map)
		{
			GameObject src = from.gameObject, go = new GameObject(src.name);
			go.activeSelfField = src.activeSelfField; go.tag = src.tag; go.layer = src.layer;
			go.transform.localPosition = from.localPosition; go.transform.localRotation = from.localRotation; go.transform.localScale = from.localScale;
			if (parent != null) { go.transform.SetParentQuiet(parent); }
			map[src] = go; map[from] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				InitSerialized(nc);
				nc.Attach(go);
				map[c] = nc;
			}
			foreach (Transform child in from.children) CloneTree(child, go.transform, map);
			foreach (Component c in go.components) if (!(c is Transform)) Added(c);
			return go.transform;
		}
		/// <summary>As Unity's serializer does, a script's serialized fields of [Serializable] classes, arrays and lists are never null.</summary>
		internal static void InitSerialized(Component c)
		{
			if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Host).Assembly) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) != null || f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					Type ft = f.FieldType;
					if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		/// <summary>Copies what Unity serializes: engine components whole, scripts' public and [SerializeField] fields.</summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = t.Assembly == typeof(Host).Assembly;
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!engine && script && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!engine && script && f.Name.Contains(">k__BackingField")) continue;
					if (engine && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
				}
		}
		static object CopyValue(object value, Dictionary<object, object> map, bool engine)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || engine) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, false), i);
				return copy;
			}
			if (value is System.Collections.IList list && type.IsGenericType)
			{
				var copy = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map, false));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType || type.IsValueType && type.Assembly != typeof(Host).Assembly && !type.IsPrimitive)
			{
				object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, CopyValue(f.GetValue(value), map, false));
				return copy;
			}
			return value;
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
		}
		internal static T[] TypedArray<T>(Type type, IEnumerable<object> items)
		{
			var list = items.ToList();
			Array result = Array.CreateInstance(type.IsValueType || !typeof(T).IsAssignableFrom(type) ? typeof(T) : type, list.Count);
			for (int i = 0; i < list.Count; i++) result.SetValue(list[i], i);
			return (T[])result;
		}

		// -- messages -----------------------------------------------------------------------
		static MethodInfo Method(Type type, string name, bool withArg)
		{
			var key = (type, name + (withArg ? "/1" : "/0"));
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= (withArg ? 1 : 0))
						.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
				methods[key] = found;
			}
			return found;
		}
		internal static object Invoke(MonoBehaviour target, string name, object arg, bool withArg)
		{
			MethodInfo m = Method(target.GetType(), name, withArg);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
		/// <summary>Calls a message such as Awake or Update; an IEnumerator result becomes a coroutine.</summary>
		internal static void Call(Component c, string name)
		{
			if (c is MonoBehaviour mb && Method(mb.GetType(), name, false) != null)
			{
				object r = Invoke(mb, name, null, false);
				if (r is IEnumerator e) StartCoroutine(mb, e);
			}
		}
		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed && Method(mb.GetType(), name, true) != null)
				{
					any = true;
					object r = Invoke(mb, name, arg, true);
					if (r is IEnumerator e) StartCoroutine(mb, e);
				}
			return any;
		}
		/// <summary>Sends an application message (OnApplicationPause) to every active behaviour, as Update is.</summary>
		public static void SendAll(string name, object arg)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (Runs(mb) && Invoke(mb, name, arg, true) is IEnumerator e) StartCoroutine(mb, e);
		}

		// -- lifecycle ----------------------------------------------------------------------
		static List<Component> building;
		internal static void Added(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (building != null) building.Add(c);
			else if (c.gameObject.activeInHierarchy) Wake(c);
		}
		/// <summary>Creates objects as a scene load does: Awake and OnEnable run once all of them exist.</summary>
		public static void Build(Action create)
		{
			List<Component> outer = building;
			building = new List<Component>();
			try { create(); }
			finally
			{
				List<Component> made = building;
				building = outer;
				foreach (Component c in made) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
			}
		}
		static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Call(c, "Awake");
			if (!c.destroyed && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled)) Call(c, "OnEnable");
		}
		internal static void ActivationChanged(List<GameObject> tree, List<bool> was)
		{
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject go = tree[i];
				bool now = go.activeInHierarchy;
				if (now == was[i]) continue;
				foreach (Component c in go.components.ToList())
				{
					if (now && !c.awoken) Wake(c);
					else if (c is Behaviour b && b.enabled && c.awoken) Call(c, now ? "OnEnable" : "OnDisable");
				}
				if (!now) coroutines.RemoveAll(co => co.owner.gameObject == go);
			}
		}
		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject != null && mb.gameObject.activeInHierarchy; }
		static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Runs).ToList(); }

		// -- destroy ------------------------------------------------------------------------
		internal static void Destroy(Object obj, float delay)
		{
			if (obj != null) pendingDestroy.Add((obj, Time.time + delay));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.Tree().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.OrderBy(c => c is MonoBehaviour ? 0 : 1).ToList()) DestroyComponent(c);
					t.gameObject.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.RemoveAll(o => o.destroyed);
			}
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			coroutines.RemoveAll(co => co.owner == c);
			invokes.RemoveAll(i => i.who == c);
		}

		// -- coroutines and Invoke ----------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (routine == null) { co.done = true; return co; }
			coroutines.Add(co);
			Step(co);
			return co;
		}
		static void Step(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			co.waiting = co.routine.Current;
			if (co.waiting is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
		}
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waiting;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (co.steppedFrame == Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine inner) return inner.done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			// WaitForFixedUpdate, like null or any other yielded value, resumes at the next
			// frame's first coroutine step here, and Frame never calls FixedUpdate. Unity resumes
			// it after the next physics step.
			return true;
		}
		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && coroutines.Contains(co) && Ready(co, endOfFrame)) Step(co);
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == owner).ToList()) { co.done = true; coroutines.Remove(co); }
		}
		internal static void AddInvoke(MonoBehaviour who, string method, float delay, float repeat) { invokes.Add((who, method, Time.time + delay, repeat)); }
		internal static void CancelInvoke(MonoBehaviour who, string method) { invokes.RemoveAll(i => i.who == who && (method == null || i.method == method)); }
		static void RunInvokes()
		{
			foreach (var i in invokes.ToList())
			{
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (i.repeat > 0f) invokes.Add((i.who, i.method, i.at + i.repeat, i.repeat));
				if (Runs(i.who)) Invoke(i.who, i.method, null, false);
			}
		}

		// -- frames and scenes --------------------------------------------------------------
		/// <summary>Runs one frame: Start, Update, Invoke and coroutines, LateUpdate, OnGUI, end of frame.</summary>
		public static void Frame()
		{
			if (pendingIO > 0) System.Threading.Thread.Sleep((int)(FrameStep * 1000));
			Time.Advance(FrameStep);
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Behaviours()) if (Runs(mb)) Call(mb, "Update");
			RunInvokes();
			StepCoroutines(false);
			foreach (MonoBehaviour mb in Behaviours()) if (Runs(mb)) Call(mb, "LateUpdate");
			// Here animations advance after LateUpdate. Unity samples legacy animation between
			// Update and LateUpdate, so in Unity, LateUpdate already sees the frame's animated
			// pose.
			foreach (Animation a in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animation>()).Where(a => a.enabled && !a.destroyed).ToList()) a.Advance(Time.deltaTime);
			Render();
			GUI.RunFrame(Behaviours());
			StepCoroutines(true);
			// Here both delayed and zero-delay destroys happen only after OnGUI and the
			// end-of-frame coroutines. Unity carries out Destroy after the current Update loop but
			// before rendering.
			foreach (var d in pendingDestroy.Where(d => d.at <= Time.time).ToList()) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
			Input.EndFrame();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadNow(level); }
		}
		internal static AsyncOperation RequestLevel(string name)
		{
			pendingLevel = name;
			return pendingOperation = new AsyncOperation();
		}
		/// <summary>Replaces the scene: every object not kept on load goes, then the host builds the named scene;
		/// a scene the table lacks is logged as an error and the current scene stays.</summary>
		public static bool LoadNow(string name)
		{
			Action build = SceneBuilder(name);
			if (build == null) Debug.LogError("scene not in the scene table: " + name);
			else
			{
				foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
				pendingDestroy.RemoveAll(d => d.obj == null);
				Application.loadedLevelName = name;
				Application.loadedLevel = Array.IndexOf(Application.Levels, name);
				Time.levelLoadTime = Time.time;
				Build(build);
				Print("scene loaded: " + name);
			}
			if (pendingOperation != null) { pendingOperation.done = true; pendingOperation = null; }
			return build != null;
		}
		/// <summary>Ends the run: every object is destroyed and the engine's state cleared.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Live().Where(g => g.transform.parent == null)) DestroyNow(go);
			objects.Clear(); assets.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); pendingLevel = null;
			Time.Reset();
			Input.Reset();
		}
	}
}
