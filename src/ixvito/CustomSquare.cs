/*
 * Chooses between a square ad and a banner by physical screen size, once per component. It then
 * shows, displays or hides only the chosen one.
 */
using UnityEngine;
using CustomTools;

namespace ixvito {
    public class CustomSquare : MonoBehaviour
    {
		[SerializeField] private AdsSprite _square;
		[SerializeField] private AdsSprite _banner;

		private bool _displaySquare;
		private bool _init;

		void OnEnable()
        {
			Init();
			if(PluginScript.Instance.pub)
            {
				_square.gameObject.SetActive(_displaySquare);
				_banner.gameObject.SetActive(!_displaySquare);
			}
        }

		private void Init()
        {
			if (_init) return;
			_init = true;
			float dpi = PluginScript.Instance.dpi();
			float w = Screen.width / dpi;
			float h = Screen.height / dpi;
			double diagonal = Mathf.Sqrt(w * w + h * h);
			Debug.Log("SIZE IN SQUARE : " + diagonal);

			// Pixels divided by dpi() give inches. Example: 1080x1920 at 480 dpi is 2.25 by 4
			// inches, a diagonal of about 4.59, so the banner is used.
			_displaySquare = diagonal > 5;
		}

		public void DisplayAds()
        {
			var index = _displaySquare ? _square.indexPubPluginScript : _banner.indexPubPluginScript;
			PluginUtils.shared.ShowPub(index);
		}

		public void HideAds()
        {
			var index = _displaySquare ? _square.indexPubPluginScript : _banner.indexPubPluginScript;
			PluginUtils.shared.HidePub(index);
		}
	}
}
