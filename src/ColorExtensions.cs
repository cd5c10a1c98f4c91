using UnityEngine;

namespace CALRIVAN.Fun
{
	public static class ColorExtensions
	{
		// Darkens r, g and b by shift (alpha kept), each clamped to [0, 1].
		public static Color WithShift(this Color color, float shift)
		{
			return new Color(Mathf.Clamp01(color.r - shift), Mathf.Clamp01(color.g - shift), Mathf.Clamp01(color.b - shift), color.a);
		}
	}
}
