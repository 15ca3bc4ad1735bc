/*
 * Toggles music on and off through SettingsPanel.musicActive, shows the matching sprite and sends
 * a tracking event prefixed with _trackNameSource, such as "Menu/Music/On" for a source of "Menu".
 */
using CustomTools;
using MyCollection;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
	/// <summary>
	/// This class is used to activate or deactivate the music
	/// </summary>
	public class MusicButton : MonoBehaviour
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
			var active = SettingsPanel.instance.musicActive;
			_image.sprite = active ? _enableSprite : _disableSprite;
			_button.onClick.RemoveAllListeners();
			// The handler is chosen when Refresh runs, so each toggle must call Refresh again, as
			// both handlers do, or the next click would repeat the same action.
			System.Action onClick = active ? (System.Action) OnDisableMusic : OnEnableMusic;
			_button.onClick.AddListener(() => {onClick.Invoke();});
		}

		private void OnEnableMusic()
		{
			SettingsPanel.instance.musicActive = true;
			HandleTracking.instance.Custom(_trackNameSource + "/Music/On");
			Refresh();
		}

		private void OnDisableMusic()
		{
			SettingsPanel.instance.musicActive = false;
			HandleTracking.instance.Custom(_trackNameSource + "/Music/Off");
			Refresh();
		}
		
		#endregion
	}
}
