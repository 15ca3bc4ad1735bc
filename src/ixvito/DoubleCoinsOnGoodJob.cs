/*
 * Drives an optional double-coins offer on a good-job screen. Try rolls the chance. On success it
 * shows the x2 box with the offer text and switches the button and reward layouts to their x2
 * state; otherwise it hides the box. Accepting runs a rewarded video. On success the coin reward
 * is granted through the wallet, and the dialog switches to its finished text with the button
 * disabled.
 */
using CustomTools;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    public class DoubleCoinsOnGoodJob : MonoBehaviour
    {
        [Header("Linking")]
        [SerializeField] private GameObject _x2Box;
        [SerializeField] private ArriveAnim _bubbleLeft;
        [SerializeField] private ArriveAnim _bubbleRight;
        [SerializeField] private AppearanceAnim _dialog;
        [SerializeField] private AdvancedButton _dialogButton;
        [SerializeField] private MultipleParent _buttonParent;
        [SerializeField] private MultipleParent _rewardParent;

        [SerializeField] private Text _bubbleText;
        [SerializeField] private GameObject _videoIcon;
        [SerializeField] private Text _bubbleWellDoneText;

        [Range(0f, 1f), Header("Rate")]
        [SerializeField] private float _rate = 0.05f;

        public bool Try()
        {
            // Random.value lies between 0 and 1, so the default rate of 0.05 succeeds about once
            // in twenty tries.
            bool success = (Random.value < _rate);
            
            if (success)
            {
                _x2Box.SetActive(true);
                SetBubbleText(false);
                _buttonParent.Set("x2", true);
                _rewardParent.Set("x2", true);
            }
            else
            {
                Disable();
            }

            return success;
        }

        public void StartAnim(System.Action onEnd = null)
        {
            _bubbleLeft.StartAnim();
            _bubbleRight.StartAnim();
            _dialog.StartAnim(onEnd);

            BubbleVoiceManager.instance.Play("information");
        }

        public void ActiveDialog()
        {
            _dialog.gameObject.SetActive(true);
        }

        /// <summary>
        /// Switches only the button layout back to default; the reward layout keeps whatever state
        /// Try set.
        /// </summary>
        public void PlaceButtonsOnly()
        {
            _buttonParent.Set("default", true);
        }

        public void Disable()
        {
            _x2Box.SetActive(false);
        }

        public void OnDoubleCoinsWithVideo()
        {
            MyCollection.VideoHandle.instance.OnVideo(
                OnVideoSuccess,
                "GoodJob/x2Coins"
            );
        }

        private void OnVideoSuccess()
        {
            SetBubbleText(true);
            Wallet.instance.EarnCoins(Reward.instance.reward, true);
        }

        /// <summary>
        /// One flag swaps the offer text and video icon for the well-done text. Once finished it
        /// also disables the button, so the video cannot be started again from it.
        /// </summary>
        private void SetBubbleText(bool finished)
        {
            _bubbleText.gameObject.SetActive(!finished);
            _bubbleWellDoneText.gameObject.SetActive(finished);

            _videoIcon.gameObject.SetActive(!finished);

            _dialogButton.interactable = !finished;
        }
    }
}
