/*
 * Presents a newly won skin as a gift. The two TryToDisplay methods cache the gift's skin and
 * life, then CheckIfItsUnlocked either runs the continuation at once (no gift, or already
 * unlocked) or unlocks the skin and opens the main pan. On that pan, a first tap scales and opens
 * the gift box and fades in the skin bubble. A second tap calls Pass, which closes the pan and
 * runs the cached continuation. InitOnlySkin and StartGiftOnlySkin show a given skin on the second
 * pan without the box.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using MyCollection;
using CustomTools;
using CustomAnim;

namespace ixvito
{
    public class GiftPanel : MonoSingleton<GiftPanel>
    {
        [SerializeField]
        [Header("Anims")]
        private GenericScale _scaleGift;

        [SerializeField]
        private GiftIdleAnim _giftIdle;

        [SerializeField]
        private FadeAnim _openGift;

        [SerializeField]
        private FadeAnim _closeGift;

        [SerializeField]
        private FadeAnim _bubbleFade;

        [SerializeField]
        private AnimConfig _appearConfig;

        [SerializeField]
        private AnimConfig _disapearConfig;

        [SerializeField]
        [Header("Linking")]
        private AdvancedButton _screenButton;

        [SerializeField]
        private Text _giftText;

        [SerializeField]
        private Text _unlockText;

        [SerializeField]
        private GameObject _title;

        [SerializeField]
        private UiBubble _bubble;

        [SerializeField]
        [Header("Pans")]
        private Pan _pan;

        [SerializeField]
        private Pan _onlySkinPan;

        [Header("Achievement")]
        [achievment]
        [SerializeField]
        private string _giftAchievement;

        #region Cache

        /// <summary>
        /// Gift cached by the TryToDisplay methods and read by DisplaySkin; when _allLife is set,
        /// the gift covers every life from 1 to 4.
        /// </summary>
        private ESkinName _skin;
        private bool _allLife;
        private int _life;

        /// <summary>
        /// _after is the continuation Pass runs from the main pan; _during runs once at the start
        /// of the only-skin display.
        /// </summary>
        private System.Action _after;
        private System.Action _during;

        #endregion


        public void Init()
        {
            _openGift.fade.value = 0;
            _closeGift.fade.value = 1;
            _bubbleFade.fade.value = 0;
            _title.SetActive(true);
            _giftText.gameObject.SetActive(true);
            _unlockText.gameObject.SetActive(false);
            // Listeners are cleared first, so repeated Init calls leave a single tap handler.
            _screenButton.onClick.RemoveAllListeners();
            _screenButton.onClick.AddListener(delegate() { StartOpenGift(); });
        }

        public void InitOnlySkin(ESkinName skinName, int life, System.Action during)
        {
            _during = during;
            _openGift.fade.value = 0;
            // Both gift fades start at 0, so no gift box shows, unlike Init, where the closed gift
            // is visible.
            _closeGift.fade.value = 0;
            _bubbleFade.fade.value = 0;
            _giftText.gameObject.SetActive(false);
            _unlockText.gameObject.SetActive(false);
            _title.SetActive(false);
            _bubble.Init(EBubbleType.Blast, skinName, life);
            _bubble.SetMaterial(SkinLibrary.instance.GetUiMaterial(life), false);
        }

        public void StartGiftOnlySkin()
        {
            if (_during != null)
            {
                _during();
            }
            _giftIdle.Stop();
            _bubbleFade.fade.StartAnim(_appearConfig, 0, OnEndDisplaySkin);
            _bubble.StartAnims();
            JingleManager.instance.PlayUnlockSkinJingle(true);
        }

        private void StartOpenGift()
        {
            _giftIdle.Stop();
            // Removing the tap handler ignores taps during the opening; OnEndDisplaySkin adds the
            // Pass handler afterwards.
            _screenButton.onClick.RemoveAllListeners();
            _giftText.gameObject.SetActive(false);
            _title.SetActive(false);
            _scaleGift.StartAnim(Oppenning);
        }

        private void Oppenning()
        {
            _closeGift.fade.StartAnim(_disapearConfig, 0);
            _openGift.fade.StartAnim(_appearConfig, 0, DisplaySkin);
        }

        private void DisplaySkin()
        {
            _openGift.fade.StartAnim(_disapearConfig, 0);
            _bubble.Init(EBubbleType.Blast, _skin, _life);
            _bubble.SetMaterial(SkinLibrary.instance.GetUiMaterial(_life), false);
            _bubbleFade.fade.StartAnim(_appearConfig, 0, OnEndDisplaySkin);
            _bubble.StartAnims();
            JingleManager.instance.PlayUnlockSkinJingle(true);
        }

        private void OnEndDisplaySkin()
        {
            // Pass becomes reachable only once the bubble has faded in, on both the gift and
            // only-skin paths.
            _screenButton.onClick.AddListener(delegate() { Pass(); });
            _unlockText.gameObject.SetActive(true);
        }

        public void Pass()
        {
            // The active pan decides the exit. The main pan also runs _after, which must have been
            // set by a TryToDisplay method; the only-skin pan just closes.
            if (_pan.gameObject.activeInHierarchy)
            {
                _pan.gameObject.SetActive(false);
                PlayerPanel.instance.DisplayGiftConfig();
                _after();
            }
            else if (_onlySkinPan.gameObject.activeInHierarchy)
            {
                _onlySkinPan.gameObject.SetActive(false);
            }
        }

        public void TryToDisplayChallengeGiftAndThen(System.Action after)
        {
            if (GiftManager.instance.lastChallengeGift == null)
            {
                after();
                return;
            }
            _after = after;
            _skin = GiftManager.instance.lastChallengeGift.SkinToUnlock;
            _life = GiftManager.instance.lastChallengeGift.Life;
            _allLife = GiftManager.instance.lastChallengeGift.AllLife;
            CheckIfItsUnlocked();
        }

        public void TryToDisplayMiniGameGiftAndThen(System.Action after, EMiniGame miniGame, int score)
        {
            GiftManager.MiniGamesGiftToken token = GiftManager.instance.HandleMiniGameGift(miniGame, score);
            if(token == null)
            {
                after();
                return;
            }
            _after = after;
            _skin = token.SkinToUnlock;
            _life = token.Life;
            _allLife = token.AllLife;
            CheckIfItsUnlocked();
        }

        private void CheckIfItsUnlocked()
        {
            // Clears any callback left by InitOnlySkin.
            _during = null;
            bool unlocked = SkinProgression.instance.IsUnlock(_skin, _life);
            // With _allLife, lives 1 to 4 must also be unlocked. For example, if life 3 is locked,
            // unlocked ends false and all four lives get unlocked.
            for (int i = 1; _allLife && i <= 4; i++)
            {
                unlocked &= SkinProgression.instance.IsUnlock(_skin, i);
            }
            if (unlocked)
            {
                _after();
                return;
            }
            else
            {
                // The achievement is submitted only when something new gets unlocked.
                PluginScript.Instance.submitAchievement(_giftAchievement);
                if (_allLife)
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        SkinProgression.instance.Unlock(_skin, i);
                    }
                }
                else
                {
                    SkinProgression.instance.Unlock(_skin, _life);
                }
                // The skin is recorded as unlocked before the pan opens; the gift animation only
                // presents it.
                _pan.gameObject.SetActive(true);
            }
        }
    }
}
