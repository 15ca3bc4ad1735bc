/*
 * Runs the classic level-by-level mode on top of the shared in-game flow. It loads a pack and
 * level through the Loader and records progress when a level is won. Afterwards it moves to the
 * next level, or shows the end panel when the loader has none left. It also picks each level's
 * background, either by pack index or from a number derived from the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class ClassicGameManager : InGameManager
    {
        /// <summary>
        /// Shown in place of a new level when the loader cannot load another one.
        /// </summary>
        [SerializeField] private Pan _endLevel;

        [SerializeField] private bool _randomBackground;
        /// <summary>
        /// Indexed by pack number or by a level-derived pick, so it needs at least one entry.
        /// </summary>
        [SerializeField] private List<EBackgroundName> _backgroundNames;

        //================================================================

        public override void OnExitMode()
        {
        }

        /// <summary>
        /// Starting a hint hands it the current level's solution. Starting one while a hint is
        /// already running is only logged, not restarted.
        /// </summary>
        public override void SetHint(bool active)
        {
            if (active)
            {
                if (!MonoSingleton<Hint>.instance.isActive)
                    MonoSingleton<Hint>.instance.Init(_level.GetSolution());
                else
                    Debug.Log("trying to hint but it is already active");
            }
            else
                MonoSingleton<Hint>.instance.Stop();
        }

        //================================================================

        protected override bool HasMoreLevel()
        {
            return !MonoSingleton<Loader>.instance.noMoreLevel;
        }

        protected override void OnJustBeforeDisplayGoodJob()
        {
            // Difference between the input manager's maximum and current touch counts; for
            // example, 10 and 7 give 3. It is recorded with a copy of the level data before the
            // base class shows the good-job panel.
            int touchCount = MonoSingleton<InputManager>.instance.maxTouches - MonoSingleton<InputManager>.instance.touches;
            MonoSingleton<ClassicProgression>.instance.Finish(_level.GetDataLevelCopy(), touchCount);
            base.OnJustBeforeDisplayGoodJob();
        }

        protected override void OnInit(int pack, int level)
        {
            // The skin config may be absent, and a random skin is chosen only when it exists.
            if (MonoSingleton<SkinConfig>.instance != null)
            {
                MonoSingleton<SkinConfig>.instance.InitRandomSkin();
            }

            MonoSingleton<InputManager>.instance.SetAutoTouchSet(true);

            MonoSingleton<GameInfo>.instance.SetChallengeInfo();
            MonoSingleton<Loader>.instance.Init(pack, level, _level);

            // Base OnInit starts the music and sets the background, which reads _level's pack and
            // level. It therefore runs after the loader has been initialized with _level.
            base.OnInit(pack, level);

            MonoSingleton<PlayerSelection>.instance.SetCurrentClassicGame(pack, level);
            MonoSingleton<Tutorial>.instance.HandleTutorial(_level.GetDataLevelCopy());
        }

        protected override void OnNextGame()
        {
            // When no next level loads, the game is quit with true and the end-level panel is
            // shown instead of a tutorial.
            bool hasLoaded = MonoSingleton<Loader>.instance.LoadNextLevel();

            if (hasLoaded)
            {
                DLevel levelData = _level.GetDataLevelCopy();
                MonoSingleton<PlayerSelection>.instance.SetCurrentClassicGame(levelData.PackIndex, levelData.LevelIndex);

                MonoSingleton<Tutorial>.instance.HandleTutorial(levelData);
            }
            else
            {
                QuitGame(true);
                _endLevel.gameObject.SetActive(true);
            }
        }

        protected override void OnQuitGame()
        {
            MonoSingleton<Hint>.instance.Stop();
            base.OnQuitGame();
        }

        protected override void OnReload()
        {
        }

        /// <summary>
        /// Without the level seed, the pick is uniformly random over the list. With it, the choice
        /// comes from the Inspector flag: derived from the level number, or taken by pack index.
        /// </summary>
        public override EBackgroundName GetBackgroundName(bool useLevelSeed)
        {
            if (!useLevelSeed)
                return GetFullyRandomBackground();

            if (_randomBackground)
                return GetBackgroundFromRandom();

            return GetBackgroundFromIndex();
        }

        private EBackgroundName GetBackgroundFromIndex()
        {
            // A pack number past the end of the list falls back to the first background.
            if (_level.currentPack >= _backgroundNames.Count)
                return _backgroundNames[0];

            return _backgroundNames[_level.currentPack];
        }

        private EBackgroundName GetBackgroundFromRandom()
        {
            // Folds pack and level into one number; for example, pack 2 level 5 gives 105. That
            // number is passed to GetConstantRandom with the background count.
            int level = (_level.currentPack - 1) * 100 + _level.currentLevel;

            int backgroundCount = _backgroundNames.Count;
            int index = 0;

            if (MonoSingleton<SpecialEventManager>.instance.GetCurrent() == EEventName.Halloween)
            {
                // With 4 backgrounds the range becomes 8. A returned index from 4 to 7 is past the
                // real list and yields the Halloween background.
                backgroundCount *= 2; //On en veut 2 fois plus du halloween

                //On genere entre 0 et un nombre plus grand que le nombre de background
                index = RandomGenerator.GetConstantRandom(level, backgroundCount, 10000000);

                //On affiche le background Halloween
                if (index >= _backgroundNames.Count)
                    return EBackgroundName.Halloween;
            }
            else
            {
                index = RandomGenerator.GetConstantRandom(level, backgroundCount, 10000000);
            }

            return _backgroundNames[index];
        }

        private EBackgroundName GetFullyRandomBackground()
        {
            int index = UnityEngine.Random.Range(0, _backgroundNames.Count);
            return _backgroundNames[index];
        }
    }
}
