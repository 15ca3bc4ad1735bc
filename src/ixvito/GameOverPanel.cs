/*
 * Builds the game-over screen for the current mode and handles the ways to continue. Init shows
 * the challenge or arcade view, hides the other and plays its appearance chain, ending with the
 * restart button. Challenge continues through a video or a crystal payment, and both end in
 * DoHint. Arcade continues through a video that restarts with new touches.
 */
using UnityEngine;
using UnityEngine.UI;

using CustomTools;
using MyCollection;

namespace ixvito
{
    public class GameOverPanel : MonoBehaviour
    {
        [SerializeField]
        private Pan _topBannerLayout;

        [SerializeField]
        private GameOverView _challenge;

        [SerializeField]
        private GameOverView _arcade;

        [SerializeField]
        private Text _watchVideoArcadeText;

        [SerializeField]
        private TranslatedString _template;

        [SerializeField]
        [Header("Others")]
        private AppearanceAnim _restartButton;

        public void Init()
        {
            EGameMode mode = MainManager.instance.mode;
            // Modes other than Challenge, World and Arcade leave the panel untouched.
            switch (mode)
            {
                case EGameMode.Challenge:
                case EGameMode.World:
                    InitForChallenge();
                    break;

                case EGameMode.Arcade:
                    InitForArcade();
                    break;
            }
        }

        private void InitForChallenge()
        {
            // The combo countdown is shown only when a hint is ready; otherwise the view goes
            // straight from its appearance to the restart button.
            bool displayCombo = Hint.instance.isReady;

            _restartButton.AutoSet = true;

            _arcade.Hide();

            _challenge.Init(displayCombo);
            _challenge.DisplayCombo(displayCombo, delegate() { _restartButton.StartAnim(null); });

            PlayerPanel.instance.DisplaySelectorForGameOver();
        }

        private void InitForArcade()
        {
            bool displayCombo = VideoHandle.instance.VideoIsReady();

            _restartButton.AutoSet = true;

            _challenge.Hide();

            _arcade.Init(displayCombo);
            _arcade.DisplayCombo(displayCombo, delegate() { _restartButton.StartAnim(null); });

            // Fills the translated template's %1$d with the touches a video grants, then
            // upper-cases the text; for example, a gain of 5 puts 5 where %1$d was.
            _watchVideoArcadeText.text = _template.str.Replace("%1$d", ArcadeGameManager.instance.touchGainWithVideo.ToString()).ToUpper();

            PlayerPanel.instance.DisplayHomeForGameOver();
        }

        public void OnComboArcade()
        {
            // Gives VideoHandle the arcade view's OnStartVideo, which finishes the countdown and
            // so fires its end callback, the restart button animation.
            VideoHandle.instance.OnVideo(OnComboArcadeSuccess, HandleTracking.instance.GetGameId(), _arcade.OnStartVideo, null);
        }

        public void OnCombo()
        {
            VideoHandle.instance.OnVideo(OnComboSuccess, HandleTracking.instance.GetGameId(), _challenge.OnStartVideo, null);
        }

        public void OnCrystalHint()
        {
            int price = Hint.instance.crystalCost;
            // Pays by earning a negative amount; for example, a price of 3 with 5 crystals leaves
            // 2. The countdown is finished first, as on the video path.
            if (Wallet.instance.crystals >= price)
            {
                _challenge.OnStartVideo();
                Wallet.instance.EarnCrystals(-price, true);
                DoHint();
            }
            else
            {
                ToastManager.instance.DisplayOnNotEnoughCrystals();
            }
        }

        private void OnComboSuccess()
        {
            // A video-paid hint also restarts the hint timer, which the crystal path skips.
            Hint.instance.RestartTimer();
            DoHint();
        }

        private void DoHint()
        {
            // The hint flag is set before the game restarts, so the restart runs with it.
            MainManager.instance.SetHint(true);
            MainManager.instance.DisableGameOver();
            MainManager.instance.RestartGame();
        }

        private void OnComboArcadeSuccess()
        {
            MainManager.instance.DisableGameOver();
            _topBannerLayout.gameObject.SetActive(false);
            ArcadeGameManager.instance.RestartGameWithNewTouches();
        }

        /// <summary>
        /// Serialized per-mode view: Init fills the combo gauge and arms the appearances,
        /// DisplayCombo chains the animations, and OnStartVideo ends the countdown early.
        /// </summary>
        [System.Serializable]
        private class GameOverView
        {
            [SerializeField]
            private AppearanceAnim _getTheSolutionAppearance;

            [SerializeField]
            private AppearanceAnim _comboAppearance;

            [SerializeField]
            private ComboAnim _comboAnim;

            [SerializeField]
            private GameObject _combo;

            [SerializeField]
            private GameObject _fill;

            public void Init(bool display)
            {
                _comboAnim.SetValue(1);
                _comboAppearance.AutoSet = true;
                _getTheSolutionAppearance.AutoSet = true;
                _combo.SetActive(true);
            }

            public void DisplayCombo(bool display, System.Action onEnd)
            {
                // The order is solution text, then combo buttons, then the countdown, then onEnd.
                // Without a combo, the fill is hidden and onEnd follows the combo appearance
                // directly.
                if (display)
                {
                    _fill.gameObject.SetActive(true);
                    System.Action onEndComboAppearance = delegate()
                    {
                        _comboAnim.StartAnim(onEnd);
                    };
                    System.Action buttonsAppear = delegate()
                    {
                        _comboAppearance.StartAnim(onEndComboAppearance);
                    };
                    _getTheSolutionAppearance.StartAnim(buttonsAppear);
                }
                else
                {
                    _fill.gameObject.SetActive(false);
                    _getTheSolutionAppearance.StartAnim(delegate() { _comboAppearance.StartAnim(onEnd); });
                }
            }

            public void Hide()
            {
                _combo.gameObject.SetActive(false);
            }

            public void OnStartVideo()
            {
                _comboAnim.StopAnim(true);
            }
        }
    }
}
