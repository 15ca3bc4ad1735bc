/*
 * Registry of skins by name. Init builds, once, a pool and a prefab reference for each SkinEntry.
 * GetFromLife resolves the name through SkinConfig and takes an instance from that pool. The other
 * getters read specs straight from the prefab without taking an instance.
 */
namespace ixvito
{
	using System.Collections.Generic;
	using CustomTools;
	using MemoryManagement;
	using UnityEngine;

	public class SkinLibrary : MonoSingleton<SkinLibrary> 
	{
		Dictionary<ESkinName, Skin>				_skinMap;
		Dictionary<ESkinName, UnityPool>		_poolMap;

		[SerializeField]
		List<Material>							_uiMaterialByLife = new List<Material>();

		[SerializeField]
		List<SkinEntry>							_skinEntries = new List<SkinEntry>();

		//////////////////////////////////////////////

		public void Init()
		{
			// Repeat Init calls keep the existing pools; a duplicate skin name among the entries
			// makes Dictionary.Add throw.
			if(_poolMap == null)
			{
				_poolMap = new Dictionary<ESkinName, UnityPool>();
				_skinMap = new Dictionary<ESkinName, Skin>();

				for (int i = 0; i < _skinEntries.Count; i++) 
				{
					UnityPool 	pool 	= _skinEntries[i].AllocatePool();
					ESkinName 	name 	= _skinEntries[i].skinName;
					Skin		skin 	= _skinEntries[i].skin;

					_poolMap.Add(name, 	pool);			
					_skinMap.Add(name, 	skin);			
				}
			}
		}

		public Material GetUiMaterial(int life)
		{
			// Life is 1-based, so life 1 uses the first material.
			return _uiMaterialByLife[life - 1];
		}

		public Skin GetFromLife(int life)
		{
			ESkinName name = MonoSingleton<SkinConfig>.instance.GetSkinNameFromLife(life);

			return GetFromName(name);
		}

		public Skin GetFromName(ESkinName name)
		{
			// None means no skin, and no pool is touched.
			if(name == ESkinName.None)
			{
				return null;
			}

			return (Skin)_poolMap[name].GetFreeResource();
		}

		public bool IsBlinkOn(ESkinName name)
		{
			return ! _skinMap[name].disableBlinkAnim;
		}

		public Texture2D GetSkinTexture(ESkinName name)
		{
			return _skinMap[name].texture;
		}

		public float GetSkinScale(ESkinName name)
		{
			return _skinMap[name].scaleRatio;
		}

		public ESkinDepth GetSkinDepth(ESkinName name)
		{
			return _skinMap[name].depth;
		}

		public ESkinAnchor GetSkinAnchor(ESkinName name)
		{
			return _skinMap[name].anchor;
		}

		public SkinPayment GetSkinPayment(ESkinName name)
		{
			if(! _skinMap.ContainsKey(name))
			{
				// Logs the name before the lookup when it is not registered.
				Debug.Log(name);
			}

			return _skinMap[name].payment;
		}

		public Texture2D GetOverrideBodyTexture(ESkinName name)
		{
			return _skinMap[name].overrideBodyTexture;
		}

		public Texture2D GetOverrideEyesTexture(ESkinName name)
		{
			return _skinMap[name].overrideEyesTexture;
		}
	}
}
