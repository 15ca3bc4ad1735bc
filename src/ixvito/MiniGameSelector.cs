/*
 * Builds a grid of mini-game tiles, one per entry in the mini-game manager. Each tile is
 * instantiated from a model and destroyed on the next Init. Selecting an unlocked tile hides this
 * panel and the cloud background, starts that game and submits the discovery achievement. A locked
 * tile shows a toast.
 */
namespace ixvito
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class MiniGameSelector : MonoBehaviour
    {
        [SerializeField]
        UIMiniGame _model;

        [SerializeField]
        GridSizer _gridSizer;

        [SerializeField]
        GameObject _pan;

        [SerializeField]
        int _columns = 2;

        [SerializeField, achievment]
        string _discoverMiniGameAchievement;

        List<UIMiniGame> _miniGames = new List<UIMiniGame>();

        public void Init()
        {
            Clear();

            // For example, 5 mini-games in 2 columns needs 3 lines.
            int numLines = Mathf.CeilToInt(MiniGameManager.instance.Count / (float)_columns);
            _gridSizer.Init(_columns, numLines, Construct, SetMiniGames);
        }

        private void SetMiniGames(List<UIMiniGame> miniGames)
        {
            _miniGames = miniGames;
        }

        private void Clear()
        {
            for (int i = 0; i < _miniGames.Count; i++)
            {
                // Unlike the pooled pack and level lists, tiles are destroyed at once rather than
                // released.
                DestroyImmediate(_miniGames[i].gameObject);
            }

            _miniGames.Clear();
        }

        UIMiniGame Construct(int index)
        {
            // Extra cells in the last row get null.
            if (index >= MiniGameManager.instance.Count)
                return null;

            UIMiniGame miniGame = Instantiate(_model);

            // The lambda captures this call's index, so each tile starts its own mini-game.
            Action onSelection = new Action(() =>
                {
                    _pan.SetActive(false);
                    MenuManager.instance.HideCloudBackground();
                    MiniGameManager.instance[index].Main.StartGame();
                    PluginScript.Instance.submitAchievement(_discoverMiniGameAchievement);
                });

            miniGame.Init(MiniGameManager.instance[index], onSelection, OnLockedMiniGame);

            return miniGame;
        }

        private void OnLockedMiniGame()
        {
            ToastManager.instance.DisplayOnLockedMiniGame();
        }

        void MiniGameBack()
        {
            // Shows the selector panel again after it was hidden by a selection.
            _pan.SetActive(true);
        }
    }
}
