/*
 * Toggles local notifications through SettingsPanel.notifActive, swaps the sprite and sends a
 * tracking event such as source + "/Notif/Off". It follows the same pattern as the music button
 * but listens on OnStartClick instead of onClick.
 */
using CustomTools;
using MyCollection;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
	/// <summary>
	/// This class is used to activate or deactivate the local notifications
	/// </summary>
	public class NotifButton : MonoBehaviour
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
			var active = SettingsPanel.instance.notifActive;
			_image.sprite = active ? _enableSprite : _disableSprite;
			_button.OnStartClick.RemoveAllListeners();
			// The action is captured at refresh time, so the handlers call Refresh after writing
			// the setting to flip the button for the next press.
			System.Action onClick = active ? (System.Action) OnDisableNotif : OnEnableNotif;
			_button.OnStartClick.AddListener(() => {onClick.Invoke();});
		}

		private void OnEnableNotif()
		{
			SettingsPanel.instance.notifActive = true;
			HandleTracking.instance.Custom(_trackNameSource + "/Notif/On");
			Refresh();
		}

		private void OnDisableNotif()
		{
			SettingsPanel.instance.notifActive = false;
			HandleTracking.instance.Custom(_trackNameSource + "/Notif/Off");
			Refresh();
		}
		
		#endregion
	}
}
