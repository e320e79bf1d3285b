// Stand-in for Unity 4's texture settings and native texture ids (nothing is drawn).
namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public partial class Texture
	{
		static int nextNativeId = 1;
		int nativeId;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int GetNativeTextureID() { if (nativeId == 0) nativeId = nextNativeId++; return nativeId; }
	}
}
