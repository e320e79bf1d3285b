/*
 * Device independent GUI layout. A layout rect is given as fractions of a container: x and y place
 * an anchor point inside the container, width and height size the result. With a dominant axis
 * only that axis takes its fraction of the container and the other follows the aspect ratio
 * (width / height); with RatioType.None both axes stretch independently. The pivot (fractions of
 * the result's own size) is put on the anchor, so pivot (1, 0) hangs the rect from a top-right
 * anchor. GUI coordinates: origin top-left, y grows downward, in pixels.
 */
using UnityEngine;

namespace DI_GUI {
	public enum RatioType {
		None,
		XScaleDominant,
		YScaleDominant,
	}

	public static class Calculation {
		/// <summary>
		/// The whole screen in GUI pixels.
		/// </summary>
		public static Rect ScreenRect {
			get { return new Rect(0, 0, Screen.width, Screen.height); }
		}

		/// <summary>
		/// Lays relativeRect out inside the screen rect.
		/// </summary>
		public static Rect CalculateDIRect(Rect relativeRect, RatioType ratioType, float ratio, Vector2 pivot, Vector2 relativeOffset = new Vector2()) {
			return CalculateDIRect(relativeRect, ScreenRect, ratioType, ratio, pivot, relativeOffset);
		}

		/// <summary>
		/// Lays relativeRect out inside containerRect. ratio is width / height, used by the dominant
		/// ratio types. relativeOffset moves the result by fractions of the container, pixelOffset by
		/// pixels. A non-zero pixelCap component caps that size in pixels; with a dominant ratio type
		/// the other side shrinks with it so the aspect is kept.
		/// </summary>
		public static Rect CalculateDIRect(Rect relativeRect, Rect containerRect, RatioType ratioType, float ratio, Vector2 pivot, Vector2 relativeOffset = new Vector2(), Vector2 pixelOffset = new Vector2(), Vector2 pixelCap = new Vector2()) {
			if (ratio <= 0) { ratio = 1; }

			float width = relativeRect.width * containerRect.width;
			float height = relativeRect.height * containerRect.height;

			if (ratioType == RatioType.XScaleDominant) {
				height = width / ratio;
			} else if (ratioType == RatioType.YScaleDominant) {
				width = height * ratio;
			}

			if (ratioType == RatioType.None) {
				if (pixelCap.x > 0) { width = Mathf.Min(width, pixelCap.x); }
				if (pixelCap.y > 0) { height = Mathf.Min(height, pixelCap.y); }
			} else {
				float scale = 1;
				if (pixelCap.x > 0 && width > pixelCap.x) { scale = pixelCap.x / width; }
				if (pixelCap.y > 0 && height > pixelCap.y) { scale = Mathf.Min(scale, pixelCap.y / height); }
				width *= scale;
				height *= scale;
			}

			float anchorX = containerRect.x + (relativeRect.x + relativeOffset.x) * containerRect.width + pixelOffset.x;
			float anchorY = containerRect.y + (relativeRect.y + relativeOffset.y) * containerRect.height + pixelOffset.y;

			return new Rect(anchorX - pivot.x * width, anchorY - pivot.y * height, width, height);
		}

		/// <summary>
		/// Each of x, y, width and height moves from a to b; t is clamped to 0..1.
		/// </summary>
		public static Rect LerpRect(Rect a, Rect b, float t) {
			return new Rect(
				Mathf.Lerp(a.x, b.x, t),
				Mathf.Lerp(a.y, b.y, t),
				Mathf.Lerp(a.width, b.width, t),
				Mathf.Lerp(a.height, b.height, t));
		}

		/// <summary>
		/// Rounds x, y, width and height to whole pixels.
		/// </summary>
		public static Rect RoundRectToInt(Rect r) {
			return new Rect(Mathf.Round(r.x), Mathf.Round(r.y), Mathf.Round(r.width), Mathf.Round(r.height));
		}
	}

	/// <summary>
	/// Serialisable layout settings for one rect; see Calculation.CalculateDIRect.
	/// </summary>
	[System.Serializable]
	public class Alignment {
		/// <summary>Design size; only its aspect (x / y) is used, by the dominant ratio types.</summary>
		public Vector2 Dimensions = Vector2.one;
		/// <summary>Point of the result (fractions of its size) placed on the anchor.</summary>
		public Vector2 Pivot = new Vector2(0.5f, 0.5f);
		/// <summary>Largest size in pixels; a zero component means no cap.</summary>
		public Vector2 PixelCap;
		public Vector2 PixelOffset;
		public RatioType RatioBehaviour;
		/// <summary>Offset in fractions of the container.</summary>
		public Vector2 RelativeOffset;
		/// <summary>x, y: anchor in the container; width, height: size, all as fractions.</summary>
		public Rect RelativeRect = new Rect(0.5f, 0.5f, 1, 1);

		public Rect GetCalculatedRect() {
			return GetCalculatedRect(Calculation.ScreenRect);
		}

		public Rect GetCalculatedRect(Rect container) {
			float ratio = Dimensions.y != 0 ? Dimensions.x / Dimensions.y : 1;
			return Calculation.CalculateDIRect(RelativeRect, container, RatioBehaviour, ratio, Pivot, RelativeOffset, PixelOffset, PixelCap);
		}

		public static implicit operator Rect(Alignment alignment) {
			return alignment.GetCalculatedRect();
		}
	}

	/// <summary>
	/// A texture drawn, or used as a button, at an alignment on the screen.
	/// </summary>
	[System.Serializable]
	public class AlignmentTextureCombo {
		public Alignment alignment = new Alignment();
		public Texture texture;

		public void DrawTexture() {
			if (texture != null) {
				GUI.DrawTexture(alignment.GetCalculatedRect(), texture);
			}
		}

		/// <summary>
		/// True on the GUI event in which the button is clicked.
		/// </summary>
		public bool Button() {
			return GUI.Button(alignment.GetCalculatedRect(), texture);
		}
	}
}
