/*
 * Shows a modal bubble toast carrying a message. Each public Display method picks a string, either
 * one of this class's translated strings or a message held by VideoHandle, and passes it to
 * DisplayToast. DisplayToast turns on the panel, the filter and the bubble, then starts the
 * arrival animation. Hide turns the filter off and plays the bubble's hide animation, deactivating
 * the bubble only when that animation calls back.
 */
using CustomAnim;
using CustomTools;
using MyCollection;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ixvito {
    public class ToastManager : MonoSingleton<ToastManager> {

        [SerializeField]
        [Header("Translations")]
        private TranslatedString _lockedLevel;

        [SerializeField]
        private TranslatedString _lockedPack;

        [SerializeField]
        private TranslatedString _lockedMiniGame;

        [SerializeField]
        private TranslatedString _notEnoughCoins;

        [SerializeField]
        private TranslatedString _notEnoughCrystals;

        [SerializeField]
        private TranslatedString _lockedChallengeSkin;

        [SerializeField]
        private TranslatedString _lockedMiniGameSkin;

        [SerializeField]
        private TranslatedString _lockedDiscoverySkin;

        [SerializeField]
        private TranslatedString _arcadeLocked;

        [SerializeField]
        private TranslatedString _miniGameModeLocked;

        [SerializeField]
        private TranslatedString _restorePurchase;

        [SerializeField]
        [Header("Linking")]
        private Pan _pan;

        [SerializeField]
        private GameObject _filter;

        [SerializeField]
        private ArriveAnim _bubbleArrive;

        [SerializeField]
        private UiBubble _bubble;

        [SerializeField]
        private Image _mechaPart;

        [SerializeField]
        private Text _popupText;

        /// <summary>
        /// Bubbles default to the Blast type. Only DisplayMecanicExplanation passes a different
        /// one.
        /// </summary>
        private void DisplayToast(string text, EBubbleType bubbleType = EBubbleType.Blast) {
            _pan.gameObject.SetActive(true);
            _filter.SetActive(true);
            _bubbleArrive.gameObject.SetActive(true);
            _bubbleArrive.StartAnim();
            // The toast bubble always uses no skin and a life of 1.
            _bubble.Init(bubbleType, ESkinName.None, 1);

            // The message is shown in upper case, whatever the source string's case.
            _popupText.text = text.ToUpper();

            // Every toast plays the same "no" voice line.
            MonoSingleton<BubbleVoiceManager>.instance.Play("no");
        }

        public void Hide() {
            _filter.SetActive(false);
            // Deactivating the bubble is deferred to the hide animation's callback, so it stays
            // visible while it animates out.
            Action onDisable = () => _bubbleArrive.gameObject.SetActive(false);
            _bubbleArrive.Hide(onDisable);
        }

        public void DisplayRestorePurchase() {
            DisplayToast(_restorePurchase.str);
        }

        public void DisplayMecanicExplanation(string message, EBubbleType type) {
            DisplayToast(message, type);
        }

        /// <summary>
        /// The three video toasts take their text from VideoHandle rather than from a translated
        /// field here.
        /// </summary>
        public void DisplayOnNoVideo() {
            DisplayToast(MonoSingleton<VideoHandle>.instance.onNoVideoMessage);
        }

        public void DisplayOnSkipVideo() {
            DisplayToast(MonoSingleton<VideoHandle>.instance.onSkipMessage);
        }

        public void DisplayOnVideoFailed() {
            DisplayToast(MonoSingleton<VideoHandle>.instance.onFailedMessage);
        }

        public void DisplayOnNotEnoughCoins() {
            DisplayToast(_notEnoughCoins.str);
        }

        public void DisplayOnNotEnoughCrystals() {
            DisplayToast(_notEnoughCrystals.str);
        }

        public void DisplayOnLockedChallengeSkin() {
            DisplayToast(_lockedChallengeSkin.str);
        }

        public void DisplayOnLockedMiniGameSkin() {
            DisplayToast(_lockedMiniGameSkin.str);
        }

        public void DisplayOnLockedDiscoverySkin() {
            DisplayToast(_lockedDiscoverySkin.str);
        }

        public void DisplayOnLockedLevel() {
            DisplayToast(_lockedLevel.str);
        }

        public void DisplayOnLockedPack() {
            DisplayToast(_lockedPack.str);
        }

        public void DisplayOnLockedMiniGame() {
            DisplayToast(_lockedMiniGame.str);
        }

        public void DisplayOnLockedArcade() {
            DisplayToast(_arcadeLocked.str);
        }

        public void DisplayMinGameModeLocked() {
            DisplayToast(_miniGameModeLocked.str);
        }
    }
}
