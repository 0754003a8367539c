using UnityEngine;

namespace TALTATOR
{
	/// <summary>The battle's switches and helpers.</summary>
	public static partial class Util
	{
		/// <summary>Players the server controls fight too (they keep their targets).</summary>
		public static bool s_serverJoinBattle;

		/// <summary>The colour of each element, by Defined.ElementsType (Fire..Dark).</summary>
		public static Color[] ElementColor = {
			new Color(1f, 0.3f, 0.2f),
			new Color(0.2f, 0.5f, 1f),
			new Color(0.6f, 0.4f, 0.2f),
			new Color(0.4f, 1f, 0.5f),
			new Color(1f, 1f, 0.6f),
			new Color(0.5f, 0.2f, 0.7f)
		};

		/// <summary>Seconds as "mm:ss" (negative counts as 0). Example: 75.4 gives "01:15".</summary>
		public static string TimeToText(float seconds)
		{
			int total = Mathf.Max(0, (int)seconds);
			return string.Format("{0:00}:{1:00}", total / 60, total % 60);
		}

		/// <summary>
		/// The point at angle degrees (from +x, upwards) on the ellipse around center whose
		/// semi-axes are radius along x and radius / 2 along y, as the aim indicator is drawn.
		/// </summary>
		public static Vector3 GetPointOnEllipse(Vector3 center, float radius, float angle)
		{
			float rad = angle * Mathf.Deg2Rad;
			return center + new Vector3(radius * Mathf.Cos(rad), radius * 0.5f * Mathf.Sin(rad), 0f);
		}
	}
}
