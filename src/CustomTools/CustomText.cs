/*
 * UI Text that takes its font from FontManager on Awake unless manualFont is set, and can restyle
 * itself from TextStyleManager through a CustomStyle.
 */
using UnityEngine;
using UnityEngine.UI;
namespace CustomTools {
	public class CustomText : Text {
		[SerializeField]
		CustomStyle _style;

		public bool manualFont;




		public CustomStyle style {
			get {
				return _style;
			}
			set {
				if(_style != value) {
					_style = value;
					Apply(this, _style);
				}
			}
		}

		protected override void Awake() {
			base.Awake();
			if(!manualFont) {
				if(FontManager.instance != null) {
					font = FontManager.instance.GetFont();
				}
			}
		}
		/// <summary>
		/// Setting t.style to a new value re-enters Apply once, and that inner call finds the style
		/// unchanged, so it goes no deeper. A null entry from the manager leaves color and font
		/// unchanged.
		/// </summary>
		public static void Apply(CustomText t, CustomStyle s) {
			t.style = s;
			TextStyle style = TextStyleManager.instance[s];
			if(style != null) {
				t.color = style.color;
				t.font = style.font;

			}
		}
	}

}
