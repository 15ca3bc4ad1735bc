/*
 * Picks one font for the system language reported by the scene's TextManager. The choice is made
 * on the first GetFont call and then cached. The first managed entry whose language list contains
 * that language wins, and the default font is used when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
namespace CustomTools {
	public class FontManager : MonoSingleton<FontManager> {

		[System.Serializable]
		class ManagedFont {
			public List<SystemLanguage> Languages;
			public Font Font;
		}

		[SerializeField]
		Font _defaultFont;

		[SerializeField]
		List<ManagedFont> _managedFonts;

		Font _currentFont;

		bool _isInit = false;
		public Font GetFont() {
			if(!_isInit)
				Init();
			return _currentFont;
		}

		void Init() {
			_isInit = true;
			SystemLanguage actual = FindObjectOfType<TextManager>().systemLanguage;

			for(int i = 0; i < _managedFonts.Count; i++) {
				if(_managedFonts[i].Languages.Contains(actual)) {
					_currentFont = _managedFonts[i].Font;
					return;
				}
			}
			_currentFont = _defaultFont;
		}
	}
}
