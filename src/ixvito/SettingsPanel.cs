/*
 * Acts as the single settings access point that wraps the stored sound, music and notification
 * preferences as on/off flags for the toggle buttons. It also holds the actions behind the
 * settings panel buttons: going back home, clearing local and cloud progress, and setting
 * progression and currencies to fixed values.
 */
using CustomTools;
using MyCollection;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
	public class SettingsPanel : MonoSingleton<SettingsPanel>
	{
		[SerializeField] private Pan    _settingsFromHome;
		
		public PlayerPreferenceFloat soundVolume => PlayerPrefData.instance.SoundVolume;
		public PlayerPreferenceFloat musicVolume => PlayerPrefData.instance.MusicVolume;
		
		private PlayerPreferenceBool   notifOn   => PlayerPrefData.instance.NotifOn;

		/// <summary>
		/// Any volume above zero reads as active, and setting the flag writes 1 or 0. A stored
		/// volume of 0.4 reads as true, but turning it off and on again stores 1.
		/// </summary>
		public bool musicActive
		{
			get { return musicVolume.val > 0; }
			set { musicVolume.val = value?1:0; }
		}
		
		public bool soundActive
		{
			get { return soundVolume.val > 0; }
			set { soundVolume.val = value?1:0; }
		}

		public bool notifActive
		{
			get { return PlayerPrefData.instance.NotifOn.val; }
			set { PlayerPrefData.instance.NotifOn.val = value; }
		}
		
		#region Public methods

		public void BackToHome()
		{
			MenuManager.instance.PlayBackSound();
			
			// The settings pan is only hidden inside the transition callback, so it stays visible
			// until the dissolve reaches that point.
			BlackDissolve.instance.DoTransition(delegate()
			{
				_settingsFromHome.gameObject.SetActive(false);
			});
		}

		/// <summary>
		/// Local progress is removed first, then the cloud copy through Cloud.I.
		/// </summary>
		public void RemoveCloud()
		{
			RemoveProgress();
			Cloud.I.RemoveCloudData();
		}

		public void TstCloud()
		{
		}

		public void TstCloud2()
		{
		}

		public void RemoveProgress()
		{
			PlayerPrefData.instance.RemoveProgression();
		}

		/// <summary>
		/// Assigns fixed values rather than adding to them, so any current progression and currency
		/// counts are replaced.
		/// </summary>
		public void UnlockAll()
		{
			PlayerPrefData.instance.ClassicPackProgression.val = 15;
			PlayerPrefData.instance.ClassicLevelProgression.val = 67;
			
			PlayerPrefData.instance.Coins.val = 1000;
			PlayerPrefData.instance.Crystals.val = 5;
		}
		
		#endregion
	}
}
