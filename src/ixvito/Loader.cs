/*
 * Scene singleton that loads level packs from text assets under Resources, keeps the classic and
 * world sets apart, and moves play through levels and packs. LoadAllPacks fills both lists, and
 * SetToClassicPacks or SetToWorldPacks must be called before Init, GetActivePack or
 * activePackCount, because those read _activePacks. Loading a pack hands it to the GameLevel and
 * loads the bubble types and states it lists, or all of them when it lists none. Pack numbers are
 * 1-based, and LoadNextLevel moves into the next pack when the current one runs out.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using System.Linq;
using CustomTools;

namespace ixvito
{
    public class Loader : CustomTools.MonoSingleton<Loader>
    {
        [SerializeField]
        private bool _voidPath;
        /// <summary>
        /// The load folders are paths relative to a Resources folder, as Resources.LoadAll expects.
        /// </summary>
        [SerializeField]
        private string _loadingClassicPackFolder = "ClassicPack"; // in Resources
        [SerializeField]
        private string _loadingWorldPackFolder = "WorldPack"; // in Resources
        /// <summary>
        /// The write folder sits under Application.dataPath + "/Resources/", unlike the load
        /// folders.
        /// </summary>
        [SerializeField]
        private string _writingPackFolder = "Pack"; // in GameContainer


        private int _startPack = 1;
        private int _startLevel = 1;
        private bool _noMoreLevel;

        private List<DPack> _classicPacks = new List<DPack>();
        private List<DPack> _worldPacks = new List<DPack>();
        private bool _isClassic = true;
        private List<DPack> _activePacks;
        private GameLevel _level;

        public bool noMoreLevel { get { return _noMoreLevel; } }
        public int activePackCount { get { return _activePacks.Count; } } 

        private string loadingClassicPath
        {
            get { return _loadingClassicPackFolder; }
        }

        private string loadingWorldPath
        {
            get { return _loadingWorldPackFolder; }
        }

        private string writtingPath
        {
            get { return containerPath + _writingPackFolder; }
        }

        private string containerPath
        {
            get { return Application.dataPath + "/Resources/"; }
        }

        public bool activeIsClassic { get { return _isClassic; } }

		public void LoadAllPacks()
		{
			LoadPacks(loadingWorldPath, _worldPacks);
			LoadPacks(loadingClassicPath, _classicPacks);
		}

        /// <summary>
        /// Builds a new list of clones, so adding or removing entries in the result leaves
        /// _classicPacks as it is.
        /// </summary>
        public List<DPack> GetClassicPacksCopy()
		{
			List<DPack> copies = new List<DPack>();
			for (int i = 0; i < _classicPacks.Count; i++)
			{
				DPack clone = _classicPacks[i].Clone();
				copies.Add(clone);
			}

			return copies;
		}

		public List<DPack> GetWorldPacksCopy()
		{
			List<DPack> copies = new List<DPack>();
			for (int i = 0; i < _worldPacks.Count; i++)
			{
				DPack clone = _worldPacks[i].Clone();
				copies.Add(clone);
			}

			return copies;
		}

        public void SetToClassicPacks()
        {
            // This references the loaded list itself. LoadPacks clears and refills that same list,
            // so a later LoadAllPacks also updates the active set.
            _activePacks = _classicPacks;
            _isClassic = true;
        }

        public void SetToWorldPacks()
        {
            _activePacks = _worldPacks;
            _isClassic = false;
        }

		private void LoadPacks(string containerFolder, List<DPack> outPacks)
		{
            TextAsset[] assets = Resources.LoadAll<TextAsset>(containerFolder);

            List<TextAsset> sorted = new List<TextAsset>();

            // If oldies, there is no packIndex}
            for (int i = 0; i < assets.Length; i++)
            {
                sorted.Add(assets[i]);
            }

            outPacks.Clear();
            for (int i = 0; i < sorted.Count; i++)
            {
                // ManualLoadAsset sets PackIndex to i + 1 before pack.Load runs. For version 6 or
                // lower it is set to i + 1 again afterwards, so those packs keep their load
                // position.
                DPack toAdd = ManualLoadAsset(sorted[i], i + 1);
                if (toAdd.Version <= 6)
                    toAdd.PackIndex = i + 1;

                outPacks.Add(toAdd);
            }

            // Packs end up ordered by PackIndex ascending. List.Sort is not stable, so packs with
            // equal indices may come out in any order.
            outPacks.Sort((x,y) => { return x.PackIndex.CompareTo(y.PackIndex); });
        }

		public DPack GetActivePack(ref int index, ref bool loadedSuccessfully)
		{
			// The index is 1-based. With 5 packs, index 7 is clamped to 5 through the ref
			// parameter, loadedSuccessfully becomes false, and pack 5 is still returned.
			if (index > _activePacks.Count)
			{
				index = _activePacks.Count;
				loadedSuccessfully = false;
			}
			else
			{
				loadedSuccessfully = true;
			}

            return _activePacks[index - 1];
		}

        public void Init(int pack, int level,  GameLevel gameLevel)
        {
            _noMoreLevel = false;
            _startPack = pack;
            _startLevel = level;
            _level = gameLevel;

            // The pack is loaded first, then the level number within it through GameLevel.
            LoadActivePack(_startPack);
            LoadLevel(_startLevel);
        }

        public bool LoadActivePack(int index)
        {
            bool loadedSuccessfully = false;
            DPack asset = GetActivePack(ref index, ref loadedSuccessfully);
            // On a clamped index this returns before the level or the libraries are touched.
            if (!loadedSuccessfully)
            {
                return false;
            }

			_level.SetPack(asset);
            // An empty Types or States array means every bubble type or state is loaded.
            if (asset.Types.Length > 0)
				BubbleLibrary.instance.Load(asset.Types);
            else
                BubbleLibrary.instance.LoadAll();

            if (asset.States.Length > 0)
				BubbleStateLibrary.instance.Load(asset.States);
            else
                BubbleStateLibrary.instance.LoadAll();
            return true;
        }

        private int FindVersion(string filePath, out string packNamePost6)
        {
            string fileName = Path.GetFileNameWithoutExtension(filePath); // It is the name of the file - extension

            // Splits at the last 'v'. For "Forest_v7", vPos is 7, the tail "7" gives version 7,
            // and Substring(0, 6) drops the separator to give "Forest". A name with no 'v' gives
            // version 0 and an empty name, and a non-numeric tail gives version 0.
            int vPos = fileName.LastIndexOf("v");

            if (vPos < 0)
            {
                packNamePost6 = string.Empty;
                return 0;
            }

            string versionNumeric = fileName.Substring(vPos + 1);
            packNamePost6 = fileName.Substring(0, vPos - 1);
            int version;
            var isNumeric = int.TryParse(versionNumeric, out version);
            return isNumeric ? version : 0;
        }

		public DPack ManualLoadAsset(TextAsset asset, int packIndex = 1)
		{
			DPack pack = new DPack();
            pack.PackIndex = packIndex;
            string packPost6;
            pack.Version = FindVersion(asset.name, out packPost6);

            // Only packs of version 6 or later take Name from the file name here.
            if (pack.Version >= 6)
                pack.Name = packPost6;

			pack.Load(asset);

			return pack;
		}

        public void SavePack(DPack pack)
        {
            string saveFolder = _voidPath ? string.Empty : (writtingPath + "/");
            // Builds "<Name>_v<Version>.bytes", the pattern FindVersion reads back. With _voidPath
            // set, the path is just the file name.
            string fullPath = saveFolder + pack.Name + "_v" + pack.Version +".bytes"; // Should have same name

            Debug.Log("Save pack at " + fullPath);
            pack.Write(fullPath);
        }

        public void LoadLevel(int lvl)
        {
            _level.LoadLevel(lvl);
        }

		public bool LoadNextLevel()
		{
            // First tries the next level in the current pack. If there is none, it loads pack
            // currentPack + 1 and its level 0. On the last pack of 3, LoadActivePack(4) is clamped
            // and returns false, so noMoreLevel stays true.
            _noMoreLevel = !_level.LoadNextLevel();
            if (_noMoreLevel)
            {
                _noMoreLevel = !LoadActivePack(_level.currentPack + 1);
                if (!_noMoreLevel)
                {
                    _noMoreLevel = !_level.LoadLevel(0);
                }
            }

			return !_noMoreLevel;
		}
    }
}
