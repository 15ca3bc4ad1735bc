/*
 * Menu that starts a game mode. Init refreshes every mode tile. Each Start method hides the menu
 * pan, sets the mode on MainManager, and then runs the OnSelection event of the first matching
 * entry in _datas. The four Start methods differ only in the mode they use.
 */
using System.Collections.Generic;

using UnityEngine;

using CustomTools;

namespace ixvito
{

    public class GameModeSelector : MonoBehaviour
    {
        [SerializeField]
        private GameObject _pan;

        [SerializeField]
        private List<UIGameMode> _gameModeButtons = new List<UIGameMode>();

        [SerializeField]
        private List<UIGameModeData> _datas = new List<UIGameModeData>();

        public void Init()
        {
            Clear();
            // Each tile re-evaluates whether it is unlocked and rebinds its button.
            for (int i = 0; i < _gameModeButtons.Count; i++)
            {
                _gameModeButtons[i].Init();
            }
        }

        private void Clear()
        {

        }

        public void StartChallengeMode()
        {
            // The pan is hidden and the mode is set before the event, so OnSelection listeners see
            // the new mode.
            _pan.SetActive(false);
            MainManager.instance.SetMode(EGameMode.Challenge);
            // Only the first entry with this mode runs, and later duplicates are ignored; with no
            // match, nothing runs after the mode is set.
            for (int i = 0; i < _datas.Count; i++)
            {
                if (_datas[i].Mode == EGameMode.Challenge)
                {
                    _datas[i].OnSelection.Invoke();
                    return;
                }
            }
        }

        public void StartArcadeMode()
        {
            _pan.SetActive(false);
            MainManager.instance.SetMode(EGameMode.Arcade);
            for (int i = 0; i < _datas.Count; i++)
            {
                if (_datas[i].Mode == EGameMode.Arcade)
                {
                    _datas[i].OnSelection.Invoke();
                    return;
                }
            }
        }

        public void StartShopMode()
        {
            _pan.SetActive(false);
            MainManager.instance.SetMode(EGameMode.Shop);
            for (int i = 0; i < _datas.Count; i++)
            {
                if (_datas[i].Mode == EGameMode.Shop)
                {
                    _datas[i].OnSelection.Invoke();
                    return;
                }
            }
        }

        public void StartMiniGamesMode()
        {
            _pan.SetActive(false);
            MainManager.instance.SetMode(EGameMode.MiniGame);
            for (int i = 0; i < _datas.Count; i++)
            {
                if (_datas[i].Mode == EGameMode.MiniGame)
                {
                    _datas[i].OnSelection.Invoke();
                    return;
                }
            }
        }
    }
}
