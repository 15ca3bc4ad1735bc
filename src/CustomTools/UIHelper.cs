/*
 * Canvas helpers: one sets only the alpha of a graphic, and the others compute the scale a
 * CanvasScaler applies and use it to turn screen fractions into canvas units.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CustomTools{
	public static class UIHelper{
		public static void SetAlpha(this Graphic graphic, float alpha){
			Color c = graphic.color;
			c.a = alpha;
			graphic.color = c;
		}

		/// <summary>
		/// Combines the screen-to-reference ratios by match mode; for example, a 960x540 screen
		/// with a 1920x1080 reference gives 0.5 in every mode. Any other mode returns 0.
		/// </summary>
		public static float GetScaleScreenFactor(CanvasScaler cs)
		{
			float wrH = Screen.height / cs.referenceResolution.y;
			float wrW = Screen.width / cs.referenceResolution.x;
			float sf = 0;
			switch (cs.screenMatchMode)
			{
			case CanvasScaler.ScreenMatchMode.Expand:
				sf = Mathf.Min (wrH, wrW);
				break;
			case CanvasScaler.ScreenMatchMode.Shrink:
				sf = Mathf.Max (wrH, wrW);
				break;
			case CanvasScaler.ScreenMatchMode.MatchWidthOrHeight:
				// A weight of 1 follows the height only, and a weight of 0 follows the width only.
				sf = (cs.matchWidthOrHeight * wrH) + (wrW * (1 - cs.matchWidthOrHeight));
				break;
			}
			return sf;
		}

		/// <summary>
		/// anchorPosition is a fraction of the screen; for example, (0.5, 0.5) on a 960x540 screen
		/// with a factor of 0.5 gives (960, 540).
		/// </summary>
		public static Vector2 GetScaledScreenPoint(Vector2 anchorPosition, CanvasScaler cs)
		{
			float sf = 1f / GetScaleScreenFactor(cs);
			float x = anchorPosition.x*Screen.width*sf;
			float y = anchorPosition.y*Screen.height*sf;
			return new Vector2 (x, y);
		}
	}
}
