/*
 * Maps a life value to a skin name, with life 1 reading slot 0. With _usePlayerPref off, slots
 * come from the inspector list. With it on, each slot reads PlayerPrefData: a stored skin, or the
 * skin InitRandomSkin drew for that slot when its random flag is set.
 */
namespace ixvito
{
	using System.Collections.Generic;
	using CustomTools;
	using MyCollection;
	using UnityEngine;

	public class SkinConfig : MonoSingleton<SkinConfig> 
	{
		[SerializeField]
		bool				_usePlayerPref;
		
		[SerializeField]
		List<ESkinName>		_skinNameFromLife 	= new List<ESkinName>();
		/// <summary>
		/// Filled by InitRandomSkin, which must run before a random slot is read.
		/// </summary>
		List<ESkinName>		_randomSkins 		= new List<ESkinName>();

		public void InitRandomSkin()
		{
			_randomSkins.Clear();

			// Random.Range with int arguments excludes the maximum, so draws fall from 0 to count
			// minus one, one draw per inspector entry.
			int skinCount = EnumHelper.CountOf<ESkinName>();
			for (int i = 0; i < _skinNameFromLife.Count; i++) 
			{
				ESkinName skin = (ESkinName)Random.Range(0, skinCount);
				_randomSkins.Add(skin);
			}
		}

		public ESkinName GetSkinNameFromLife(int life)
		{
			int index = life - 1;
			return _usePlayerPref ? GetPrefSkin(index) : GetEditorSkin(index);
		}

		ESkinName GetEditorSkin(int index)
		{
			// Slots past the list's end give None, which SkinLibrary treats as no skin.
			if(index >= _skinNameFromLife.Count)
			{
				return ESkinName.None;
			}
			return _skinNameFromLife[index];
		}

		void SetEditorSkin(int index, ESkinName value)
		{
			_skinNameFromLife[index] = value;
		}

		public bool IsFullRandom()
		{
			// Four random flags are checked, and all of them must be set.
			for (int i = 0; i < 4; i++) 
			{
				if(! IsRandom(i))
				{
					return false;
				}
			}

			return true;
		}

		public bool IsRandom(int index)
		{
			return MonoSingleton<PlayerPrefData>.instance.RandomSkins[index];
		}

		public void SetFullRandom(bool value)
		{
			for (int i = 0; i < 4; i++) 
			{
				SetIsRandom(i, value);
			}
		}

		public void SetIsRandom(int index, bool value)
		{
			MonoSingleton<PlayerPrefData>.instance.RandomSkins[index] = value;
		}

		ESkinName GetPrefSkin(int index)
		{
			if(IsRandom(index))
			{
				return _randomSkins[index];			
			}

			return (ESkinName)MonoSingleton<PlayerPrefData>.instance.SkinConfig[index];
		}

		void SetPrefSkin(int index, ESkinName value)
		{
			MonoSingleton<PlayerPrefData>.instance.SkinConfig[index] = (int)value;
		}

		public void SetSkin(int life, ESkinName name)
		{
			int index = life - 1;
			if (_usePlayerPref)
				SetPrefSkin(index, name);
			else
				SetEditorSkin(index, name);
		}
	}
}
