// Stand-in for Unity 4's rendering calls the iBar kiosk makes (GL matrices,
// Graphics.DrawTexture with a material) and Bounds.Encapsulate: nothing is drawn.
namespace UnityEngine
{
	public static partial class GL
	{
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
	}

	public partial struct Bounds
	{
		/// <summary>Grows to take in the other bounds.</summary>
		public void Encapsulate(Bounds bounds)
		{
			Vector3 a = min, b = max, c = bounds.min, d = bounds.max;
			Vector3 lo = new Vector3(Mathf.Min(a.x, c.x), Mathf.Min(a.y, c.y), Mathf.Min(a.z, c.z)), hi = new Vector3(Mathf.Max(b.x, d.x), Mathf.Max(b.y, d.y), Mathf.Max(b.z, d.z));
			center = (lo + hi) * 0.5f;
			size = hi - lo;
		}
	}

	public static partial class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
	}
}
