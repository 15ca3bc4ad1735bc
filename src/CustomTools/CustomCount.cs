/*
 * Label showing a number between a prefix and a suffix. Setting count, SetPrefix or SetSuffix
 * rebuilds the text through UpdateCount. SetMode and SetWhiteSpaceBetweenCount only store their
 * value, so the change shows at the next rebuild. The prefix is either a plain string or a
 * TranslatedString template, and a suffix appears only when the suffix template is enabled.
 */
using System.Globalization;
using UnityEngine;

namespace CustomTools {
	public class CustomCount : CustomText {

		public enum Mode {
			Normal,
			Uppercase,
			Capitalize
		}


		int _count;

		[SerializeField]
		bool _whiteSpaceBetweenCount;

		[SerializeField]
		string _prefix;
		[SerializeField]
		bool _usePrefixTemplate;
		[SerializeField]
		TranslatedString _prefixTemplate;

		[SerializeField]
		string _suffix;
		[SerializeField]
		bool _useSuffixTemplate;
		[SerializeField]
		string _suffixFrenchSingle;
		[SerializeField]
		TranslatedString _suffixTemplatePlural;

		[SerializeField]
		Mode _mode;

		public int count {
			get {
				return _count;
			}
			set {
				_count = value;
				UpdateCount();
			}
		}

		public string prefix {
			get {
				return _prefix;
			}
		}

		public string suffix {
			get {
				return _suffix;
			}
		}

		public bool usePrefixTemplate {
			get {
				return _usePrefixTemplate;
			}
		}

		public bool useSuffixTemplate {
			get {
				return _useSuffixTemplate;
			}
		}

		public Mode mode {
			get {
				return _mode;
			}
		}

		public bool whiteSpaceBetweenCount {
			get {
				return _whiteSpaceBetweenCount;
			}
		}

		void UpdateCount() {
			string prefix = usePrefixTemplate ? _prefixTemplate.str : _prefix;
			// The separating space is added only on a non-empty side, so an empty prefix leaves no
			// leading space.
			if(prefix != string.Empty && _whiteSpaceBetweenCount) {
				prefix += " ";
			}
			string suffix = string.Empty;
			if(useSuffixTemplate) {
				// In French, a count of 0 or 1 uses the singular string and anything above 1 uses
				// the plural template. Every other language always uses the plural template.
				if(TextManager.translate.systemLanguage == SystemLanguage.French) {

					suffix = _count > 1 ? _suffixTemplatePlural.str : _suffixFrenchSingle;
				}
				else {
					suffix = _suffixTemplatePlural.str;
				}


			}
			if(suffix != string.Empty && _whiteSpaceBetweenCount) {
				suffix = " " + suffix;
			}
			// Example: prefix "Lv" with spacing on and no suffix template, count 5, gives "Lv 5"
			// before the mode is applied.
			string txt = prefix + _count.ToString() + suffix;

			switch(mode) {
				default:
					break;
				case Mode.Capitalize: {
					// ToTitleCase follows the current culture and capitalises the first letter of
					// each word.
					txt = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(txt);
					break;
				}
				case Mode.Uppercase: {
					txt = txt.ToUpper();
					break;
				}
			}
			text = txt;
		}

		public void SetPrefix(string prefix,bool useTemplate) {
			_prefix = prefix;
			_usePrefixTemplate = useTemplate;
			UpdateCount();
		}

		public void SetSuffix(string suffix,bool useTemplate) {
			_suffix = suffix;
			_useSuffixTemplate = useTemplate;
			UpdateCount();
		}

		public void SetMode(Mode mode) {
			_mode = mode;
		}

		public void SetWhiteSpaceBetweenCount(bool value) {
			_whiteSpaceBetweenCount = value;
		}
	}
}
