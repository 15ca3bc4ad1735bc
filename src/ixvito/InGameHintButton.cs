/*
 * Drives the in-game hint control. Pressing the hint button blocks input and opens a popup. From
 * there the player can pay crystals, watch a video, or decline. Both paid paths close the popup,
 * switch the hint on in the main manager and restart the game. Declining, or hiding the control,
 * reactivates input. Setup is lazy: it runs on the first SetVisible or hint press and registers a
 * level callback that disables the hint button while a hint is already active.
 */
namespace ixvito
{
    using CustomTools;
    using MyCollection;
    using UnityEngine;
    using UnityEngine.UI;

    public class InGameHintButton : MonoBehaviour
    {
        [SerializeField]
        Pan _popup;
        [SerializeField]
        AdvancedButton _hintButton;
        [SerializeField]
        AdvancedButton _videoButton;
        [SerializeField]
        Text _explanationText;
        [SerializeField]
        GameObject _timerText;

        /// <summary>
        /// Guards Init so that the level callback is registered at most once for this component.
        /// </summary>
        bool _isInit;
        /// <summary>
        /// Kept in a field so the callback object registered with the level call list stays
        /// referenced by this component.
        /// </summary>
        Callback<DLevel> _onLevelCallback;

        void Init()
        {
            _isInit = true;
            _onLevelCallback = new Callback<DLevel>(OnLevel);
            GameLevel.instance.onLevel.Add(_onLevelCallback);
        }

        public void SetVisible(bool isVisible)
        {
            if (!_isInit)
            {
                Init();
            }

            gameObject.SetActive(isVisible);

            if (!isVisible)
            {
                // Hiding the control undoes the Desactivate done by OnHintButton, so input is not
                // left off if the popup was still open.
                RestoreInput();
            }
        }

        void OnLevel(DLevel newLevel)
        {
            _hintButton.interactable = Hint.instance.isActive == false;
        }

        public void OnHintButton()
        {
            if (Hint.instance.isActive)
            {
                // A hint already running makes the press a no-op: input stays active and the popup
                // is not shown.
                return;
            }

            if (!_isInit)
            {
                Init();
            }

            InputManager.instance.Desactivate();
            _popup.gameObject.SetActive(true);
        }

        public void OnCrystalHintButton()
        {
            int costCrystals = Hint.instance.crystalCost;
            // Crystals are deducted only when the wallet covers the full cost, passed as a
            // negative amount. For example, a cost of 5 with 3 crystals shows the toast and leaves
            // the popup open.
            if (Wallet.instance.crystals >= costCrystals)
            {
                Wallet.instance.EarnCrystals(-costCrystals, true);
                DoHint();
            }
            else
            {
                ToastManager.instance.DisplayOnNotEnoughCrystals();
            }
        }

        public void OnReady()
        {
            _videoButton.interactable = true;
            _explanationText.gameObject.SetActive(true);
            _timerText.SetActive(false);
        }

        public void OnNotReady()
        {
            _videoButton.interactable = false;
            _explanationText.gameObject.SetActive(true);
            _timerText.SetActive(true);
        }

        public void OnYes()
        {
            // The tracking label is a fixed prefix plus the current game id. The hint is applied
            // only through the success callback.
            VideoHandle.instance.OnVideo(OnVideoSuccess, "InGame/Hint/" + HandleTracking.instance.GetGameId(), null, null);
        }

        void OnVideoSuccess()
        {
            // Only the video path restarts the hint timer; the crystal path goes straight to
            // DoHint.
            Hint.instance.RestartTimer();
            DoHint();
        }

        void DoHint()
        {
            // Shared by the crystal and video paths, which both close the popup before the hint is
            // enabled and the game restarts.
            _popup.gameObject.SetActive(false);
            MainManager.instance.SetHint(true);
            MainManager.instance.RestartGame();
        }

        public void OnNo()
        {
            _popup.gameObject.SetActive(false);
            RestoreInput();
        }

        public void RestoreInput()
        {
            InputManager.instance.Activate();
        }
    }
}
