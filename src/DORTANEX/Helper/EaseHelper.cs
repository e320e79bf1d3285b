/*
 * Easing curves: Lerp maps a 0..1 progress onto the named curve.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class EaseHelper
	{
		public enum EaseType
		{
			EaseOutQuint,
			EaseOutCirc
		}

		public static float Lerp(float t, EaseType type)
		{
			t = Mathf.Clamp01(t);
			switch (type)
			{
				case EaseType.EaseOutQuint:
					return 1f - Mathf.Pow(1f - t, 5f);
				case EaseType.EaseOutCirc:
					return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
				default:
					return t;
			}
		}
	}
}
