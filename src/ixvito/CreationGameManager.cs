/*
 * Runs a level-authoring or test mode. It switches the loader to the classic packs, hands each
 * loaded level's solution to the Solver, and on a win goes straight to the next level without
 * panels or music. Inspector flags decide whether the solver plays the current level, and whether
 * it keeps doing so on later levels.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class CreationGameManager : BaseGameManager
    {
        [SerializeField] private bool _instantUpdate;
        [SerializeField] private bool _doSolution;
        [SerializeField] private bool _autoSolution;

        protected override bool instantUpdate
        {
            get
            {
                return _instantUpdate;
            }
        }

        /// <summary>
        /// Returning true tells the caller the solver was run. goNextLevel is the negation of
        /// DoSolution's result.
        /// </summary>
        protected override bool AutoSolver(GameLevel level, out bool goNextLevel)
        {
            if (!_doSolution)
            {
                goNextLevel = false;
                return false;
            }

            goNextLevel = !MonoSingleton<Solver>.instance.DoSolution(level);
            return true;
        }

        protected override void OnGameOver()
        {
            Debug.Log("Game Over");
        }

        protected override bool HasMoreLevel()
        {
            return !MonoSingleton<Loader>.instance.noMoreLevel;
        }

        protected override bool InstantAutoSolver(GameLevel level)
        {
            return MonoSingleton<Solver>.instance.DoSolution(level);
        }

        protected override void OnGoodJob()
        {
            NextGame();
        }

        protected override void OnInit(int pack, int level)
        {
            MonoSingleton<BubbleLibrary>.instance.Init();
            MonoSingleton<Loader>.instance.SetToClassicPacks();
            MonoSingleton<Loader>.instance.Init(pack, level, _level);
            MonoSingleton<Solver>.instance.Init(_level.GetSolution());
        }

        protected override void OnNextGame()
        {
            // _doSolution is reset from _autoSolution at each new level. A solver run switched on
            // by hand therefore lasts only for the current level unless auto solution is set.
            _doSolution = _autoSolution;
            if (MonoSingleton<Loader>.instance.LoadNextLevel())
                MonoSingleton<Solver>.instance.Init(_level.GetSolution());
        }
        protected override void OnQuitGame()
        {
        }

        protected override void OnReload()
        {
        }

        protected override void OnPause()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
