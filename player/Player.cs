// The host program: applies the options, builds scenes through the scene table, runs the frame
// loop and turns each stdin command into engine input or a printed view (shared/PLAYER.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// These defaults point at a local server; the --cms and --analytics options replace them.
	/// </summary>
	public static string CmsURL = "http://127.0.0.1:8765/", AnalyticsURL = "http://127.0.0.1:8765/logs";

	/// <summary>Applies the options and loads the start scene (EEVersion's first scene unless one is named).</summary>
	public static void Start(string[] args)
	{
		string scene = null, data = "playerdata";
		int seed = 0;
		// The platform and editor flag get their defaults before parsing, so --platform and
		// --editor can override them.
		Application.platform = RuntimePlatform.Android;
		Application.isEditor = false;
		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i];
			// next() advances the shared loop index, so an option's value is consumed and never
			// read as a scene name.
			Func<string> next = () => args[++i];
			switch (a)
			{
				case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), next()); break;
				case "--editor": Application.isEditor = true; break;
				case "--width": Screen.width = int.Parse(next()); break;
				case "--height": Screen.height = int.Parse(next()); break;
				case "--seed": seed = int.Parse(next()); break;
				case "--data": data = next(); break;
				case "--cms": CmsURL = next(); break;
				case "--analytics": AnalyticsURL = next(); break;
				// Any argument that is not an option is taken as the scene name; when there are
				// several, the last one wins.
				default: scene = a; break;
			}
		}
		// Order matters: the reset comes first, then the seed, data folder, level list, scene
		// builder, assets and analytics URL. The load is last, so the scene is built with
		// everything in place.
		Host.Reset();
		UnityEngine.Random.seed = seed;
		Application.UseDataFolder(Path.GetFullPath(data));
		Application.Levels = EEVersion.ParseSceneStrings(EEVersion.GetScenesForPlatform(Application.platform) ?? new string[0]);
		Host.SceneBuilder = Scenes.Build;
		Assets.Register();
		EECustomAnalytics.AnalyticsURL = AnalyticsURL;
		// The scene is chosen in this order: the named scene, then the first level for the
		// platform, then "Empty".
		Host.LoadNow(scene ?? Application.Levels.FirstOrDefault() ?? "Empty");
	}

	/// <summary>Runs one command line; false at quit.</summary>
	public static bool Command(string line)
	{
		// A null separator list splits on whitespace. Blank lines and lines starting with '#'
		// return true without being echoed.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		Host.Print("> " + line.Trim());
		// The invariant culture makes "0.5" parse the same whatever the machine's locale.
		Func<int, float> f = i => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "quit": return false;
			case "pause": Host.SendAll("OnApplicationPause", w[1] == "on"); break;
			case "frames": Frames(int.Parse(w[1])); break;
			// Seconds are turned into whole frames, rounded up. With a step of 0.02, "wait 0.05"
			// gives ceil(2.5) = 3 frames.
			case "wait": Frames(Mathf.CeilToInt(f(1) / Host.FrameStep)); break;
			case "click":
				// Press and release each get their own frame, so scripts see them in separate
				// updates.
				Input.Mouse(true, f(1), f(2)); Host.Frame();
				Input.Mouse(false, f(1), f(2)); Host.Frame();
				break;
			case "drag":
				// The syntax is drag x1 y1 x2 y2 [steps], with 10 steps by default. From (0,0) to
				// (100,50) in 4 steps, the pointer moves through (25,12.5), (50,25), (75,37.5) and
				// (100,50), using steps + 2 frames in all.
				int steps = w.Length > 5 ? int.Parse(w[5]) : 10;
				Input.Mouse(true, f(1), f(2)); Host.Frame();
				for (int i = 1; i <= steps; i++) { Input.MouseMove(f(1) + (f(3) - f(1)) * i / steps, f(2) + (f(4) - f(2)) * i / steps); Host.Frame(); }
				Input.Mouse(false, f(3), f(4)); Host.Frame();
				break;
			case "touch":
				// "down" maps to Began and "up" to Ended; any other word is treated as Moved. Word
				// 2 is the finger id and words 3 and 4 are the position.
				Input.TouchEvent(int.Parse(w[2]), w[1] == "down" ? TouchPhase.Began : w[1] == "up" ? TouchPhase.Ended : TouchPhase.Moved, f(3), f(4));
				Host.Frame();
				break;
			// "key" presses and releases over two frames, while hold and release do each half
			// alone. Key names parse without regard to case.
			case "key": Input.Key(Key(w[1]), true); Host.Frame(); Input.Key(Key(w[1]), false); Host.Frame(); break;
			case "hold": Input.Key(Key(w[1]), true); Host.Frame(); break;
			case "release": Input.Key(Key(w[1]), false); Host.Frame(); break;
			case "hit":
			case "enter":
				GameObject a = Find(w[1]), b = Find(w[2]);
				if (a == null || b == null) Host.Print("no object named " + (a == null ? w[1] : w[2]));
				else Host.Report(a, b, w[0] == "enter");
				Host.Frame();
				break;
			case "found":
			case "lost":
				// Report returns how many trackables matched, so 0 means the name is unknown.
				if (TrackableBehaviour.Report(w[1], w[0] == "found") == 0) Host.Print("no trackable named " + w[1]);
				Host.Frame();
				break;
			case "gyro": Input.gyro.attitude = new Quaternion(f(1), f(2), f(3), f(4)); Host.Frame(); break;
			case "heading": Input.compass.magneticHeading = Input.compass.trueHeading = f(1); Host.Frame(); break;
			// The screen, scene and prefs commands print state without advancing a frame.
			case "screen": foreach (string s in GUI.LastFrame) Host.Print("  " + s); break;
			// Only root objects are listed here; PrintTree then walks their children.
			case "scene": foreach (GameObject go in Host.Objects.Where(g => g.transform.parent == null)) PrintTree(go.transform, "  "); break;
			case "prefs": foreach (string s in PlayerPrefs.Dump()) Host.Print("  " + s); break;
			case "load": Application.LoadLevel(w[1]); Host.Frame(); break;
			case "add": Add(w); break;
			default: Host.Print("unknown command: " + w[0]); break;
		}
		return true;
	}

	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	public static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }

	static void PrintTree(Transform t, string indent)
	{
		GameObject go = t.gameObject;
		string comps = string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
		UILabel label = go.GetComponent<UILabel>();
		TextMesh mesh = go.GetComponent<TextMesh>();
		string sounds = string.Join(", ", go.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name));
		Camera cam = Camera.main;
		// The screen position is printed only when there is a main camera and the object has a
		// collider, and only when z > 0, meaning the point lies in front of the camera.
		Vector3 onScreen = cam != null && go.GetComponent<Collider>() != null ? cam.WorldToScreenPoint(t.position) : Vector3.zero;
		// A UILabel's text is shown in preference to a TextMesh's text.
		Host.Print(indent + go.name + (go.activeSelf ? "" : " (inactive)") + " at " + t.position + (comps.Length > 0 ? " [" + comps + "]" : "")
			+ (onScreen.z > 0 ? string.Format(CultureInfo.InvariantCulture, " screen ({0:0}, {1:0})", onScreen.x, onScreen.y) : "")
			+ (go.GetComponent<Camera>() != null ? " facing " + t.forward + " up " + t.up : "")
			+ (label != null ? " text \"" + label.text + "\"" : mesh != null ? " text \"" + mesh.text + "\"" : "") + (sounds.Length > 0 ? " playing " + sounds : ""));
		// The walk is depth first, adding two spaces of indent per level.
		foreach (Transform child in t) PrintTree(child, indent + "  ");
	}

	/// <summary>add OBJECT COMPONENT [field=value ...]: as in the editor, the fields are set before Awake.</summary>
	static void Add(string[] w)
	{
		// Type names are resolved in this order: the game's assembly (the one holding EEVersion),
		// then the UnityEngine namespace, then the bare name in the UnityEngine assembly.
		Type type = typeof(EEVersion).Assembly.GetType(w[2]) ?? Type.GetType("UnityEngine." + w[2] + ", UnityEngine") ?? Type.GetType(w[2] + ", UnityEngine");
		if (type == null) { Host.Print("no component named " + w[2]); return; }
		Host.Build(() =>
		{
			// An existing object with that name gets the component; otherwise a new object is
			// created.
			GameObject go = Find(w[1]) ?? new GameObject(w[1]);
			Component c = go.AddComponent(type);
			foreach (string pair in w.Skip(3))
			{
				// Splitting only at the first '=' lets values themselves contain '='.
				string[] kv = pair.Split(new[] { '=' }, 2);
				FieldInfo field = type.GetField(kv[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (field == null) { Host.Print("no field " + kv[0] + " on " + type.Name); continue; }
				field.SetValue(c, Value(field.FieldType, kv[1]));
			}
		});
	}

	/// <summary>
	/// An exact name match is required, and when names repeat, the first object in Host.Objects is
	/// returned.
	/// </summary>
	static GameObject Find(string name) { return Host.Objects.FirstOrDefault(g => g.name == name); }

	/// <summary>A field's value from its text: @NAME is a scene object (or its component), an asset type takes a
	/// Resources path, lists and arrays take values separated by commas.</summary>
	static object Value(Type type, string text)
	{
		// Only arrays and List<T> count as collections; any other generic type falls through to
		// single-value parsing.
		Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
		if (element != null)
		{
			// Each comma-separated item is parsed recursively, so "@A,@B" for a GameObject[] looks
			// up two objects. A list is built from the filled array through its constructor.
			object[] items = text.Split(',').Select(t => Value(element, t)).ToArray();
			Array array = Array.CreateInstance(element, items.Length);
			for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
			return type.IsArray ? array : Activator.CreateInstance(type, array);
		}
		if (text.StartsWith("@"))
		{
			GameObject go = Find(text.Substring(1));
			// An unknown @NAME gives null. For a component type, the object's component of that
			// type is returned instead.
			return type == typeof(GameObject) ? go : go == null ? null : (object)go.GetComponent(type);
		}
		// Engine objects are loaded by Resources path, which includes the paths Assets.Register
		// and the scenes register.
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return Resources.Load(text, type);
		if (type.IsEnum) return Enum.Parse(type, text);
		// Everything else is converted with the invariant culture.
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static void Main(string[] args)
	{
		Start(args);
		string line;
		// Commands are read until end of input or until "quit" makes Command return false.
		while ((line = Console.ReadLine()) != null && Command(line)) { }
	}
}
