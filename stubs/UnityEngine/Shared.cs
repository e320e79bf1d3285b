// Stand-in for Unity 4's members that the shared parts call: the camera render callbacks, screenshot
// reads (RenderTexture, ReadPixels, EncodeToPNG), LineRenderer, Shuriken particles, texture scale,
// depth rendering, hideFlags
// and the Android Java bridge (printed).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>The render step of a frame: each enabled camera by depth, with its object's OnPreCull,
		/// OnPreRender, OnRenderImage and OnPostRender.</summary>
		static void Render()
		{
			foreach (Camera cam in Live().SelectMany(g => g.components.OfType<Camera>()).Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).OrderBy(c => c.depth).ToList())
			{
				List<MonoBehaviour> own = cam.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToList();
				foreach (string message in new[] { "OnPreCull", "OnPreRender" }) foreach (MonoBehaviour mb in own) Call(mb, message);
				// Both textures are new and blank for each camera. In Unity, source holds the
				// image the camera rendered.
				RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24), destination = new RenderTexture(Screen.width, Screen.height, 24);
				foreach (MonoBehaviour mb in own)
				{
					MethodInfo m = mb.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (m == null) continue;
					try { m.Invoke(mb, new object[] { source, destination }); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
				foreach (MonoBehaviour mb in own) Call(mb, "OnPostRender");
			}
		}
	}

	public enum HideFlags { HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
	public partial class Object
	{
		public HideFlags hideFlags;
	}

	public partial struct Plane
	{
		public float GetDistanceToPoint(Vector3 inPt) { return Vector3.Dot(normal, inPt) + distance; }
	}

	public partial class Material
	{
		public void SetTextureScale(string propertyName, Vector2 scale) { properties[propertyName + "_Scale"] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_Scale", Vector2.one); }
	}

	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
	public partial class Camera
	{
		public DepthTextureMode depthTextureMode;
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth;
			orthographic = other.orthographic; orthographicSize = other.orthographicSize; cullingMask = other.cullingMask;
			backgroundColor = other.backgroundColor; clearFlags = other.clearFlags; rect = other.rect;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}
		/// <summary>Nothing is drawn here: the render asked for is printed.</summary>
		public void RenderWithShader(Shader shader, string replacementTag) { Host.Print("camera " + name + " rendered with shader " + (shader == null ? "none" : shader.name)); }
	}

	public partial class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public static partial class Graphics
	{
		/// <summary>
		/// Empty: nothing is copied into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
	}

	public partial class Texture2D : Texture
	{
		/// <summary>The frame has no pixels here: the texture keeps its size and stays blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
		public void Apply() { }
		/// <summary>A valid PNG of the texture's size, every pixel black.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			s.Write(BigEndian(data.Length), 0, 4);
			s.Write(body, 0, body.Length);
			s.Write(BigEndian((int)~crc), 0, 4);
		}
	}

	/// <summary>A line between points; its points and width are kept for reading back.</summary>
	public partial class LineRenderer : Renderer
	{
		public readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
		public float startWidth, endWidth;
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public partial class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity;
			public float lifetime, startLifetime, size, rotation;
			public Color color;
		}
		Particle[] particles = new Particle[0];
		public int particleCount { get { return particles.Length; } }
		public int GetParticles(Particle[] into) { int n = Math.Min(into.Length, particles.Length); Array.Copy(particles, into, n); return n; }
		public void SetParticles(Particle[] from, int size) { particles = from.Take(size).ToArray(); }
		public bool IsAlive() { return isPlaying || particles.Length > 0; }
		public void Clear() { particles = new Particle[0]; }
		/// <summary>
		/// New particles get zero position and velocity, ignoring startSpeed. They are never aged
		/// or removed. Unity places them by the emitter's shape and kills them when their lifetime
		/// runs out.
		/// </summary>
		public void Emit(int count) { particles = particles.Concat(Enumerable.Repeat(new Particle { lifetime = startLifetime, startLifetime = startLifetime, size = startSize }, count)).ToArray(); }
	}

	/// <summary>The Android Java bridge: there is no Java VM here, so each call is printed and gives the default.</summary>
	public partial class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Host.Print("java new " + className + "(" + Args(args) + ")"); }
		protected static string Args(object[] args) { return string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))); }
		protected AndroidJavaObject(string className, bool quiet) { this.className = className; }
		static T Result<T>(string made) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(made, true) : default(T); }
		public T Call<T>(string methodName, params object[] args) { Host.Print("java call " + className + "." + methodName + "(" + Args(args) + ")"); return Result<T>(className + "." + methodName + "()"); }
		public void Call(string methodName, params object[] args) { Host.Print("java call " + className + "." + methodName + "(" + Args(args) + ")"); }
		public T CallStatic<T>(string methodName, params object[] args) { Host.Print("java static " + className + "." + methodName + "(" + Args(args) + ")"); return Result<T>(className + "." + methodName + "()"); }
		public void Dispose() { }
	}
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { Host.Print("java class " + className); }
	}
}
