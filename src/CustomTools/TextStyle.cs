/*
 * Asset pairing a CustomStyle with the color and font that style applies.
 */
using UnityEngine;

namespace CustomTools {
	[System.Serializable]
	public class TextStyle : ScriptableObject {

		public CustomStyle style;
		public Color color;
		public Font font;
	}
}
