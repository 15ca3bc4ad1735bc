/*
 * Looks up TextStyle assets by using the CustomStyle value as a list index. An index past the end
 * of the list returns null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CustomTools {

	public class TextStyleManager : MonoSingleton<TextStyleManager> {

		[SerializeField]
		List<TextStyle> _styles = new List<TextStyle>();

		public TextStyle this[CustomStyle s] {
			get {
				int index = (int)s;
				if(index >= _styles.Count) {
					return null;
				}
				return _styles[index];
			}
		} 
	}
}
