// Stand-in for Unity 4's sound and rendering components: audio sources that print what they play
// and stop, renderers with materials and shaders as plain data. No sound output and no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		public float length = 1f;
		/// <summary>Host: a silent clip with a name and a length.</summary>
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		float startedAt = -1f;
		/// <summary>
		/// The setter ignores its value, unlike Unity, where setting time seeks within the clip.
		/// </summary>
		public float time { get { return isPlaying ? (Time.time - startedAt) % Mathf.Max(clip.length, 1e-3f) : 0f; } set { } }
		public bool isPlaying
		{
			get { return startedAt >= 0f && clip != null && (loop || Time.time - startedAt < clip.length) && !destroyed; }
		}
		public void Play() { if (clip == null) return; startedAt = Time.time; Host.Print("audio played: " + clip.name + (loop ? " (loop)" : "") + " on " + name); }
		/// <summary>
		/// The delay is ignored and the clip starts at once, unlike Unity, where playback waits
		/// that many samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { if (isPlaying) Host.Print("audio stopped: " + clip.name + " on " + name); startedAt = -1f; }
		/// <summary>
		/// Pause clears the start time, so a later Play restarts from the beginning, unlike Unity,
		/// where Play resumes.
		/// </summary>
		public void Pause() { if (isPlaying) Host.Print("audio paused: " + clip.name + " on " + name); startedAt = -1f; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { if (oneShot != null) Host.Print("audio played: " + oneShot.name + " on " + name); }
	}

	public partial class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public partial class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader, unlike Unity, which returns null for an unknown name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { properties["_MainTex_Offset"] = value; } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { properties["_MainTex_Scale"] = value; } }
		T Get<T>(string key, T fallback) { return properties.TryGetValue(key, out object v) ? (T)v : fallback; }
		/// <summary>
		/// Always true here, unlike Unity, which checks the material's shader.
		/// </summary>
		public bool HasProperty(string propertyName) { return true; }
		public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetTexture(string propertyName, Texture value) { properties[propertyName] = value; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { properties[propertyName + "_Offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_Offset", Vector2.zero); }
	}

	public partial class Renderer : Component
	{
		public bool enabled = true, castShadows, receiveShadows;
		Material shared;
		public Material sharedMaterial { get { return shared; } set { shared = value; ownMaterial = false; } }
		public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		bool ownMaterial;
		/// <summary>As in Unity, the first read makes the renderer's own copy of its shared material.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { shared = shared == null ? new Material((Shader)null) : new Material(shared); ownMaterial = true; }
				return shared;
			}
			set { shared = value; ownMaterial = true; }
		}
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public partial class MeshRenderer : Renderer { }
	public partial class SkinnedMeshRenderer : Renderer { }

	public static partial class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat = null)
		{
			GUI.DrawTexture(screenRect, texture);
		}
	}
}
