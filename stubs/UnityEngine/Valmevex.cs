// Stand-in for Unity 4's WWW.EscapeURL (UTF-8, spaces as "+") and the texture settings the video
// player's texture takes (native id, filter and wrap modes), as plain data.
namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public partial class WWW
	{
		public static string EscapeURL(string s) { return s == null ? null : System.Net.WebUtility.UrlEncode(s); }
	}

	public partial class Texture
	{
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int GetNativeTextureID() { return GetHashCode(); }
	}
}
