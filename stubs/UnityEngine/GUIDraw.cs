// Part of the stand-in for Unity 4's GUI: textures drawn and texture buttons, recorded like the other widgets. Not the real engine.
namespace UnityEngine
{
	public static partial class GUI
	{
		public static void DrawTexture(Rect position, Texture image) { Widget("texture", position, image == null ? null : image.name); }
		public static bool Button(Rect position, Texture image) { return Widget("button", position, image == null ? null : image.name); }
	}
}
