/*
 * Keeps the player's chosen classic pack and level in player preferences and launches classic
 * games from them. Both start methods switch the loader to classic packs first.
 * StartCurrentClassicGame plays the furthest unlocked level, or the stored selection when
 * progression checks are off. StartGame goes straight into play only when progress is exactly pack
 * 1, level 0; otherwise it opens the banner and mode panels.
 */
using CustomTools;
using UnityEngine;

namespace ixvito {
    public class PlayerSelection : MonoSingleton<PlayerSelection> {
        [SerializeField] private LevelSelector _classicSelector;
        [SerializeField] private Pan _topBanner;
        [SerializeField] private Pan _gameMode;
        
        /// <summary>
        /// Both public getters read the stored preference values, not a cached copy.
        /// </summary>
        public int currentPack { get { return classicPack; } }
        public int currentLevel { get { return classicLevel; } }
        
        private int classicPack {
            get { return MonoSingleton<MyCollection.PlayerPrefData>.instance.CurrentClassicPack.val; }
            set { MonoSingleton<MyCollection.PlayerPrefData>.instance.CurrentClassicPack.val = value; }
        }
        private int classicLevel {
            get { return MonoSingleton<MyCollection.PlayerPrefData>.instance.CurrentClassicLevel.val; }
            set { MonoSingleton<MyCollection.PlayerPrefData>.instance.CurrentClassicLevel.val = value; }
        }

        public void StartCurrentClassicGame() {
            MonoSingleton<Loader>.instance.SetToClassicPacks();
            var packIndex = MonoSingleton<ClassicProgression>.instance.maxPack;
            var levelIndex = MonoSingleton<ClassicProgression>.instance.maxLevel;
            // With unlock-all on, the furthest level would read 10000, so the stored selection is
            // used instead.
            if (!MonoSingleton<ClassicProgression>.instance.checkProgression) {
                packIndex = classicPack;
                levelIndex = classicLevel;
            }
            MainManager.instance.StartGame(packIndex, levelIndex);
        }
        
        public void StartGame() {
            MonoSingleton<Loader>.instance.SetToClassicPacks();
            var packIndex = MonoSingleton<ClassicProgression>.instance.maxPack;
            var levelIndex = MonoSingleton<ClassicProgression>.instance.maxLevel;
            
            if (packIndex == 1 && levelIndex == 0) {
                MainManager.instance.StartGame(packIndex, levelIndex);
            }
            else {
                _topBanner.gameObject.SetActive(true);
                _gameMode.gameObject.SetActive(true);
            }
        }

        // HOME
        public void SetPack(int pack) {
            // Choosing a pack always starts it from level 0.
            classicPack = pack;
            classicLevel = 0;
        }
        
        public void SetCurrentClassicGame(int pack, int level) {
            classicPack = pack;
            classicLevel = level;
        }
    }
}
