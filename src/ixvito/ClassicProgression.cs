/*
 * Tracks the furthest unlocked classic pack and level, stored in player preferences, and moves it
 * forward when that furthest level is finished. Finish checks the finished level against the
 * stored maximum and bumps the level. When the pack's level count is reached it rolls into the
 * next pack. It then records the new position as the current selection and pays the reward.
 * Setting _unlockAll makes both maxima read 10000 and switches progression checks off.
 */
using CustomTools;
using UnityEngine;

namespace ixvito {
    public class ClassicProgression : MonoSingleton<ClassicProgression> {
        [SerializeField] private bool _unlockAll;

        public int maxLevel {
            // When unlocked, reads return 10000 while writes still go to the stored preference.
            get { return _unlockAll ? 10000 : level.val; }
            private set { level.val = value; }
        }

        public int maxPack {
            get { return _unlockAll ? 10000 : pack.val; }
            private set { pack.val = value; }
        }

        public bool checkProgression {
            get { return !_unlockAll; }
        }
        
        private PlayerPreference level {
            get { return MonoSingleton<MyCollection.PlayerPrefData>.instance.ClassicLevelProgression; }
        }

        private PlayerPreference pack {
            get { return MonoSingleton<MyCollection.PlayerPrefData>.instance.ClassicPackProgression; }
        }

        public void Finish(DLevel level, int touchCount) {
            if (IsMaxLevel(level)) {
                UnlockNextLevel(level);

                MonoSingleton<ClassicReward>.instance.Win(level.PackIndex, level.LevelIndex);
            }
        }

        private bool IsMaxLevel(DLevel level) {
            // Only the furthest level of the furthest pack counts, so replaying an earlier level
            // changes nothing.
            return level.PackIndex == maxPack && level.LevelIndex >= maxLevel;
        }

        private void UnlockNextLevel(DLevel level) {
            this.maxLevel = level.LevelIndex + 1;

            var index = level.PackIndex;
            var wasAlreadyLoaded = false;
            var pack = MonoSingleton<Loader>.instance.GetActivePack(ref index, ref wasAlreadyLoaded);
            var nextLevel = pack.Levels.Count;
            // Example: in a pack of 20 levels, finishing level 19 gives maxLevel 20, which equals
            // the count, so the next pack opens at level 0.
            if (this.maxLevel == nextLevel) {
                this.maxPack += 1;
                this.maxLevel = 0;
            }
            
            MonoSingleton<PlayerSelection>.instance.SetCurrentClassicGame(this.maxPack, this.maxLevel);
            
            MonoSingleton<MyCollection.PlayerPrefData>.instance.ClassicCompletedLevel.val++;
        }

        public void Cheat_UnlockAll() {
            _unlockAll = true;
        }
    } 
}
