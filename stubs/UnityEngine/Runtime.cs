// Stand-in for Unity 4's runtime services: Debug, Time, Application, PlayerPrefs (a file in the
// data folder), SystemInfo, Screen, Resources and assets. Not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static partial class Debug
	{
		public static void Log(object message) { Host.Print(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		/// <summary>
		/// The context object is ignored here. Unity uses it to point at that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Host.Print("WARNING: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Host.Print("ERROR: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Host.Print("EXCEPTION: " + e); }
	}

	public static partial class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
			// Real time advances by the host's step, not by the wall clock as in Unity.
			realtimeSinceStartup += step;
		}
		/// <summary>A new run in the same process: the clocks and the frame count go on, as statics of the scripts may hold them.</summary>
		internal static void Reset() { timeScale = 1f; }
	}

	public static partial class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor;
		public static bool isPlaying { get { return true; } }
		public static string dataPath, persistentDataPath, temporaryCachePath;
		/// <summary>The build's scene list, in order; set by the host.</summary>
		public static string[] Levels = new string[0];
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		public static void LoadLevel(int index) { LoadLevel(Levels[index]); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestLevel(name); }
		/// <summary>
		/// Only printed. Unity hands the link to the system browser.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("URL opened: " + url); }
		/// <summary>
		/// Only printed, and the run goes on. Unity closes the player.
		/// </summary>
		public static void Quit() { Host.Print("application quit"); }

		/// <summary>Host setting: puts the PlayerPrefs file, caches and data under one folder.</summary>
		public static void UseDataFolder(string folder)
		{
			dataPath = Path.Combine(folder, "Data");
			persistentDataPath = Path.Combine(folder, "persistent");
			temporaryCachePath = Path.Combine(folder, "cache");
			foreach (string dir in new[] { dataPath, persistentDataPath, temporaryCachePath }) Directory.CreateDirectory(dir);
			PlayerPrefs.Load(Path.Combine(folder, "PlayerPrefs.json"));
		}
	}

	public static partial class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;
		internal static void Load(string path)
		{
			file = path;
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}
		static string Get(string key, char type) { return values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null; }
		/// <summary>
		/// Every change is written to the file at once. Unity keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		static void Set(string key, char type, string v) { values[key] = type + ":" + v; Save(); }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
		public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values)); }
		/// <summary>Host view: every key with its stored text.</summary>
		public static IEnumerable<string> Dump() { return values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + " = " + kv.Value.Substring(2)); }
	}

	public static partial class SystemInfo
	{
		/// <summary>
		/// These values are fixed here, not read from the device as in Unity. The one exception is
		/// the operating system string, which comes from the host process.
		/// </summary>
		public static string deviceModel { get { return "Player"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return 2048; } }
		public static int processorCount { get { return 2; } }
		public static string processorType { get { return "player CPU"; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static bool supportsShadows { get { return true; } }
		public static bool supportsGyroscope { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; } }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public static partial class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
	public static partial class Screen
	{
		public static int width = 1024, height = 768;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool showCursor = true;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public partial struct WebCamDevice
	{
		public string name { get; internal set; }
	}
	public partial class WebCamTexture : Texture
	{
		/// <summary>The device's cameras: one back camera on the mobile platforms.</summary>
		public static WebCamDevice[] devices
		{
			// Fixed by the platform setting alone: one named device on Android or iPhone, none
			// elsewhere. Unity lists the cameras the device really has.
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? new[] { new WebCamDevice { name = "Camera" } } : new WebCamDevice[0]; }
		}
	}

	public partial class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public partial class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>Reads the size from PNG or JPEG data; other data gives Unity's 8x8 placeholder and false.</summary>
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
			{ w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19]; h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]; }
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 9 < data.Length; i += 2 + (data[i + 2] << 8 | data[i + 3]))
					if (data[i] == 0xFF && data[i + 1] >= 0xC0 && data[i + 1] <= 0xC2) { h = data[i + 5] << 8 | data[i + 6]; w = data[i + 7] << 8 | data[i + 8]; break; }
			bool ok = w > 0 && h > 0;
			width = ok ? w : 8; height = ok ? h : 8;
			return ok;
		}
	}

	public static partial class Resources
	{
		public static Object Load(string path) { return Host.LoadAsset(path); }
		public static Object Load(string path, Type systemTypeInstance) { Object o = Host.LoadAsset(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
		/// <summary>
		/// Nothing is freed, and the operation is returned already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	/// <summary>A perspective (or orthographic) camera: rays and screen points from its transform, field of view and the screen.</summary>
	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1f; } }
		public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
		public static Camera mainCamera { get { return main; } }
		/// <summary>
		/// Empty: nothing is drawn. In Unity this renders the camera's view.
		/// </summary>
		public void Render() { }

		public Ray ViewportPointToRay(Vector3 v)
		{
			float x = v.x * 2f - 1f, y = v.y * 2f - 1f;
			if (orthographic)
				return new Ray(transform.position + transform.rotation * new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0), transform.forward);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(transform.position, transform.rotation * new Vector3(x * t * aspect, y * t, 1f));
		}
		public Ray ScreenPointToRay(Vector3 p) { Rect r = pixelRect; return ViewportPointToRay(new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, 0)); }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (orthographic) return new Vector3((l.x / (orthographicSize * aspect) + 1f) / 2f, (l.y / orthographicSize + 1f) / 2f, l.z);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3((l.x / (z * t * aspect) + 1f) / 2f, (l.y / (z * t) + 1f) / 2f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		/// <summary>z is the distance in front of the camera along its forward axis, as in Unity.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 v) { Ray ray = ViewportPointToRay(v); return ray.GetPoint(v.z / Vector3.Dot(ray.direction, transform.forward)); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { Rect r = pixelRect; return ViewportToWorldPoint(new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z)); }
	}

	public static partial class GL
	{
		/// <summary>
		/// Empty: there is no render target to clear here.
		/// </summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public partial class ParticleSystem : Component
	{
		public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, emissionRate = 10f, duration = 5f;
		public bool loop = true, enableEmission = true, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only the flag changes; no particles are emitted. Unity starts emitting at emissionRate.
		/// </summary>
		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
	}
}

namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static partial class Handheld
	{
		public static bool PlayFullScreenMovie(string file, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			// Only printed, and always reports true. Unity plays the movie full screen on the
			// handheld device.
			Host.Print("movie played: " + file + " (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}
}
