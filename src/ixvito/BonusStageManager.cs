/*
 * Decides whether a bonus mini game follows a given pack and level, and which one.
 * HandleBonusStage asks FindCurrentIndex for the last MiniGameManager entry at or before the
 * (pack, level) pair. It returns that entry when it matches the pair exactly. Otherwise, if the
 * level is listed in _levelIndexBonusStages, it returns a seeded value from GetRandomMiniGames.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomTools;

namespace ixvito {
    public class BonusStageManager : MonoSingleton<BonusStageManager> {
        [SerializeField]
        private List<int> _levelIndexBonusStages = new List<int>();

        /// <summary>
        /// Returns true only when indexToDisplay holds a result. On every false return,
        /// indexToDisplay is -1.
        /// </summary>
        public bool HandleBonusStage(out int indexToDisplay, int packIndex, int levelIndex) {
            // find the good mini game
            int currentIndex = FindCurrentIndex(packIndex, levelIndex);

            //no minigame
            if (currentIndex < 0) {
                indexToDisplay = -1;
                return false;
            }
            // it is the last minigame of the selected level
            if (MonoSingleton<MiniGameManager>.instance[currentIndex].PackIndex == packIndex
                && MonoSingleton<MiniGameManager>.instance[currentIndex].LevelIndex == levelIndex) {
                indexToDisplay = currentIndex;
                return true;
            }
            // if present in the list => go random
            if (_levelIndexBonusStages.Contains(levelIndex)) {
                indexToDisplay = GetRandomMiniGames(currentIndex, packIndex, levelIndex);
                return true;
            }

            // no mini game associated
            indexToDisplay = -1;
            return false;
        }

        /// <summary>
        /// Scans the entries in order and stops at the first one past (pack, level). The result is
        /// the index just before it. Example: with entries (0,3), (0,7), (1,2) and a query of
        /// (0,5), the scan stops at index 1 and returns 0.
        /// </summary>
        private int FindCurrentIndex(int packIndex, int levelIndex) {
            MiniGameManager manager = MonoSingleton<MiniGameManager>.instance;
            // When no entry lies past the pair, the last index is returned. An empty manager
            // therefore gives -1.
            int index = manager.Count - 1;
            for (int i = 0; i < manager.Count; i++) {
                if (manager[i].PackIndex > packIndex || 
                    (manager[i].PackIndex == packIndex 
                    && manager[i].LevelIndex > levelIndex)) {
                    index = i - 1;
                    break;
                }
            }
            return index;
        }

        private int GetRandomMiniGames(int currentIndex, int packIndex, int levelIndex) {
            // The seed depends only on pack and level, so the same pair always feeds the same
            // inputs. Example: level 3 and pack 2 give a seed of 202.
            int seed = (levelIndex - 1) * 100 + packIndex;
            return RandomGenerator.GetConstantRandom(seed, currentIndex + 1, 10000000);
        }
    }
}
