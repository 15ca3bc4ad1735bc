/*
 * Fills the pause panel for the current game mode and sends its restart, menu and resume buttons
 * to the right manager. MainManager.mode decides every branch. Challenge and Arcade go through
 * MainManager, while MiniGame and BonusStage go through MiniGameManager. Init sets which labels
 * and the retry button are visible and fills the texts from GameInfo or the current mini-game
 * data, so it should run before the panel is shown.
 */
using System;
using CustomTools;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    /// <summary>
    /// This class is used to manage the UI of the pause panel {@link ixvito.PausePanel}
    /// </summary>
    public class PausePanel : MonoBehaviour
    {
        [SerializeField] private Text _level;
        [SerializeField] private Text _pack;
        [SerializeField] private Text _miniGameTitle;
        [SerializeField] private string _prefixMiniGameTitle;
        [SerializeField] private GameObject _retryButton;

        public void Init()
        {
           var mode = MainManager.instance.mode;

           // Challenge shows level, pack and retry. Arcade drops the pack. BonusStage hides
           // everything but the title, including retry. MiniGame shows the title and retry. Any
           // other mode leaves visibility as it was.
           switch (mode)
           {
               case EGameMode.Challenge:
                   _level.gameObject.SetActive(true);
                   _pack.gameObject.SetActive(true);
                   _retryButton.SetActive(true);

                   _miniGameTitle.gameObject.SetActive(false);
               
                   break;
               
               case EGameMode.Arcade:
                   _level.gameObject.SetActive(true);
                   _pack.gameObject.SetActive(false);
                   _retryButton.SetActive(true);

                   _miniGameTitle.gameObject.SetActive(false);
               
                   break;
               
               case EGameMode.BonusStage:
                   _level.gameObject.SetActive(false);
                   _pack.gameObject.SetActive(false);
                   _retryButton.SetActive(false);

                   _miniGameTitle.gameObject.SetActive(true);
                   // For BonusStage and MiniGame the title is the prefix followed by the current
                   // mini-game title in upper case, so a prefix "GAME: " and title "Maze" give
                   // "GAME: MAZE".
                   _miniGameTitle.text = _prefixMiniGameTitle + MiniGameManager.instance.GetCurrentData().Title.ToUpper();
                   break;
               
               case EGameMode.MiniGame:
                   _level.gameObject.SetActive(false);
                   _pack.gameObject.SetActive(false);
                   _retryButton.SetActive(true);

                   _miniGameTitle.gameObject.SetActive(true);
                   _miniGameTitle.text = _prefixMiniGameTitle + MiniGameManager.instance.GetCurrentData().Title.ToUpper();
                   break;
           }

           // Arcade shows the stage text in the level label, and every other mode shows the level
           // text. Both labels are written even when they are hidden.
           _level.text = mode == EGameMode.Arcade ? GameInfo.instance.stage.text : GameInfo.instance.level.text;
           _pack.text = GameInfo.instance.pack.text;
        }
        
        public void OnRestart()
        {
            var mode = MainManager.instance.mode;

            switch (mode)
            {
                case EGameMode.Challenge:
                case EGameMode.Arcade:
                    // The hint is stopped before pause is lifted and the game restarts, so the
                    // restarted level does not carry over a running hint.
                    Hint.instance.Stop();
                    MainManager.instance.DisablePause();
                    MainManager.instance.RestartGame();
                    break;
                
                case EGameMode.MiniGame:
                case EGameMode.BonusStage:
                    // Mini-game modes are still read from MainManager.mode but are restarted by
                    // MiniGameManager, which lifts its own pause first.
                    MiniGameManager.instance.DisablePause();
                    MiniGameManager.instance.RestartGame();
                    break;
            }
        }

        public void OnLevelSelector()
        {
            var mode = MainManager.instance.mode;

            switch (mode)
            {
                case EGameMode.Challenge:
                case EGameMode.Arcade:
                    MainManager.instance.DisablePause();
                    MainManager.instance.BackToMenu();
                    break;
                
                case EGameMode.BonusStage:
                    MiniGameManager.instance.DisablePause();
                    MiniGameManager.instance.MenuFromBonusStage();
                    // Leaving a bonus stage or mini-game calls the manager's own menu method and
                    // then starts the UI music, which the Challenge and Arcade path does not do
                    // here.
                    MusicManager.instance.StartUiMusic(0f);
                    break;
                
                case EGameMode.MiniGame:
                    MiniGameManager.instance.DisablePause();
                    MiniGameManager.instance.MenuFromMiniGames();
                    MusicManager.instance.StartUiMusic(0f);
                    break;
            }
        }

        public void OnResume()
        {
            var mode = MainManager.instance.mode;
            switch (mode)
            {
                case EGameMode.Challenge:
                case EGameMode.Arcade:
                    // Challenge and Arcade call Resume alone, while the mini-game branch calls
                    // DisablePause before ResumeGame.
                    MainManager.instance.Resume();
                    break;
                
                case EGameMode.MiniGame:
                case EGameMode.BonusStage:
                    MiniGameManager.instance.DisablePause();
                    MiniGameManager.instance.ResumeGame();
                    break;
            }
            
        }
    }
}
