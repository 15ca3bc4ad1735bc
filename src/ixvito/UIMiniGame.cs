/*
 * Sets up one mini-game tile. It shows either the score panel or the lock panel, the best score
 * and the background sprite. It then wires the button to the selection or lock action with a
 * matching click sound. A tile counts as unlocked when the data reports it unlocked or the cheat
 * flag is on.
 */
namespace ixvito
{
    using System;
    using CustomTools;
    using MyCollection;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIMiniGame : MonoBehaviour
    {
        [SerializeField]
        Image _imageBackground;
        [SerializeField]
        CustomCount _score;
        [SerializeField]
        GameObject _scorePanel;
        [SerializeField]
        GameObject _lockedPanel;
        [SerializeField]
        AdvancedButton _button;

        EMiniGame _miniGame;

        public void Init(MiniGameData data, Action onSelection, Action onLocked)
        {
            bool unlocked = data.IsUnlocked() || (AppConfig.CheatCode_UnlockAll == true);
            _scorePanel.SetActive(unlocked);
            _lockedPanel.SetActive(!unlocked);
            // The button stays interactable even when locked, so a press can still show the lock
            // message.
            _button.interactable = true;
            _score.count = MiniGameManager.instance.GetBestScore(data.MiniGame);
            _miniGame = data.MiniGame;
            _imageBackground.sprite = data.Sprite;

            
            _button.ui = MenuManager.instance.ui;

            if (unlocked)
            {
                // AddListener keeps earlier listeners; MiniGameSelector instantiates a new tile
                // for each Init, so each tile receives one listener.
                _button.onClick.AddListener(
                    () =>
                    {
                        // The tracking event, named from the mini-game title, is sent before the
                        // selection action runs.
                        HandleTracking.instance.Custom("MiniGames/" + data.Title);
                        onSelection();
                    }
                );

                _button.clipSound = MenuManager.instance.clickSound;
            }
            else
            {
                _button.onClick.AddListener(
                    () =>
                    {
                        onLocked();
                    }
                );

                _button.clipSound = MenuManager.instance.lockedSound;
            }
        }
    }
}
