/*
 * Toggles sound effects through SettingsPanel.soundActive, updates the sprite and sends a tracking
 * event built as source + "/Sound/On" or "/Sound/Off". The handler is bound to OnStartClick.
 */
using CustomTools;
using MyCollection;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
	/// <summary>
	/// This class is used to activate or deactivate the sound fx
	/// </summary>
	public class SoundButton : MonoBehaviour
	{
		#region Fields
		
		[SerializeField] private Image          _image;
		[SerializeField] private AdvancedButton _button;
		[SerializeField]
		private Sprite _enableSprite;
		[SerializeField]
		private Sprite _disableSprite;
		[SerializeField] private string _trackNameSource;

		#endregion

		#region Unity methods

		private void OnEnable()
		{
			Refresh();
		}

		#endregion

		#region Private methods

		private void Refresh()
		{
			var active = SettingsPanel.instance.soundActive;
			_image.sprite = active ? _enableSprite : _disableSprite;
			_button.OnStartClick.RemoveAllListeners();
			// The chosen handler fixes the next action, so each handler ends with Refresh to swap
			// sprite and action after the volume is written.
			System.Action onClick = active ? (System.Action) OnDisableSound : OnEnableSound;
			_button.OnStartClick.AddListener(() => {onClick.Invoke();});
		}
		
		private void OnEnableSound()
		{
			SettingsPanel.instance.soundActive = true;
			HandleTracking.instance.Custom(_trackNameSource + "/Sound/On");
			Refresh();
		}

		private void OnDisableSound()
		{
			SettingsPanel.instance.soundActive = false;
			HandleTracking.instance.Custom(_trackNameSource + "/Sound/Off");
			Refresh();
		}
		
		#endregion
	}
}
