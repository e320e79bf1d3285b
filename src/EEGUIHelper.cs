/*
 * GUI helpers shared by the app's screens. The EE namespace is the one the screens name in their
 * using directives.
 */
using UnityEngine;

public class EEGUIHelper
{
	/// <summary>
	/// Sets the style's font size to a share (ratio) of the given height; a ratio of 0 or less uses the whole height.
	/// </summary>
	public static void SetFontHeightInStyle(GUIStyle style, float height, float ratio)
	{
		if (style == null)
		{
			return;
		}

		style.fontSize = Mathf.RoundToInt(ratio > 0 ? height * ratio : height);
	}
}

namespace EE
{
}
