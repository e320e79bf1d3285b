/*
 * GUI helpers shared by the app's screens: styles copied from a skin, font sizes as a share of a
 * height, and textures drawn with borders and a material.
 */
using UnityEngine;

public class EEGUIHelper
{
	/// <summary>
	/// A copy of the skin's named style, so that changing it leaves the skin as it is.
	/// </summary>
	public static GUIStyle GetStyleFromSkin(GUISkin skin, string styleName, bool useDynamicFontSize = false, bool useDynamicFontQuality = false)
	{
		GUIStyle style = skin != null ? skin.FindStyle(styleName) : null;
		return style != null ? new GUIStyle(style) : new GUIStyle(GUIStyle.none);
	}

	/// <summary>
	/// Sets the style's font size to a share (ratio) of the given height; a ratio of 0 or less uses the whole height.
	/// The height counts as at least minFontSize, and on a screen narrower than minWidth the size shrinks with the width.
	/// </summary>
	public static void SetFontHeightInStyle(GUIStyle style, float height, float ratio, int minFontSize = 0, float minWidth = 0)
	{
		if (style == null)
		{
			return;
		}

		float size = Mathf.Max(height, minFontSize) * (ratio > 0 ? ratio : 1f);
		if (minWidth > 0 && Screen.width < minWidth)
		{
			size *= Screen.width / minWidth;
		}
		style.fontSize = Mathf.RoundToInt(size);
	}

	public static void DrawTexture(Texture texture, Rect inRect, EEGUISpecifications specs)
	{
		if (texture == null || Event.current == null || Event.current.type != EventType.Repaint)
		{
			return;
		}

		RectOffset b = specs.Borders ?? new RectOffset();
		Graphics.DrawTexture(inRect, texture, b.left, b.right, b.top, b.bottom, specs.Mat);
	}

	/// <summary>
	/// Draws the texture stretched over the rect with its slices (borders) kept unscaled.
	/// </summary>
	public static void DrawSplicedTexture(Texture texture, Rect inRect, RectOffset slices)
	{
		EEGUISpecifications specs = EEGUISpecifications.StandardGUISpecs;
		specs.Borders = slices;
		DrawTexture(texture, inRect, specs);
	}
}

/// <summary>
/// How EEGUIHelper.DrawTexture draws: the texture's unscaled borders and the material.
/// </summary>
public struct EEGUISpecifications
{
	public RectOffset Borders;
	public Material Mat;

	public static EEGUISpecifications StandardGUISpecs
	{
		get
		{
			EEGUISpecifications specs;
			specs.Borders = new RectOffset();
			specs.Mat = null;
			return specs;
		}
	}
}
