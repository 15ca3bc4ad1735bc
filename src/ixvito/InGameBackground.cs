/*
 * Chooses which background is shown. SetBackground hides the current entry, then displays the
 * first configured key with the requested name, fitted to _ratio, and may start that key's ambient
 * sound. All scrolling calls are forwarded to the current entry, so they need an entry to have
 * been set first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CustomAnim;
using CustomTools;
using MemoryManagement;

namespace ixvito
{
	public class InGameBackground : MonoBehaviour
	{
		#region fields
		
		[Serializable]
		private class BackgroundKey
		{
			public EBackgroundName Name;
			public EAmbientSound Sound;
			public BackgroundEntry Background;
			public bool PlaySound = true;
		}
		
		[SerializeField] private Vector2 _ratio;
		[SerializeField] private List<BackgroundKey> _backgrounds = new List<BackgroundKey>();
		
		private BackgroundEntry _entry = null;

		#endregion
		
		#region public
		
		public void SetBackground(EBackgroundName name, Vector2 center, Vector2 screenSize)
		{
			if (_entry != null)
			{
				// Stopping before hiding resets the old entry's UVs and clears its scrolling flag.
				StopScrolling();
				_entry.Hide();
			}

			// If no key matches, nothing new is displayed and _entry still refers to the hidden
			// previous background.
			for (int i = 0; i < _backgrounds.Count; i++)
			{
				if (_backgrounds[i].Name == name)
				{
					_entry = _backgrounds[i].Background;
					_entry.Display(center, screenSize, _ratio);
					// The sound is skipped only when the key's PlaySound is cleared; it defaults
					// to true.
					if (_backgrounds[i].PlaySound)
					{
						MusicManager.instance.StartAmbientSound(_backgrounds[i].Sound);
					}
					return;
				}
			}
		}
		
		public void StartScrolling(Vector2 velocity)
		{
			_entry.StartScrolling(velocity);
		}
		
		public void PauseScrolling()
		{
			_entry.PauseScrolling();
		}
		
		public void StopScrolling()
		{
			_entry.StopScrolling();
		}

		public void ManualScroll(Vector2 move)
		{
			_entry.ManualScroll(move);
		}

		public void ManualScrollElements(Vector2 move)
		{
			_entry.ManualScrollElements(move);
		}

		#endregion
	}
}
