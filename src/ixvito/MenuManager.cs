/*
 * Menu singleton that starts the game's front end and serves shared UI actions. Start disables ads
 * when _hideAllAds is set and deactivates the listed objects on Amazon builds. It then starts the
 * UI music, loads all packs and computes the game window, and only after that initialises and
 * loads the bubble and bubble-state libraries. The other methods play menu sounds through
 * SoundEventManager, place the cloud background, hide ad slots, quit and capture translated
 * screenshots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AndroidPlugin;

namespace ixvito
{
	public class MenuManager : CustomTools.MonoSingleton<MenuManager>
	{
        [SerializeField] Canvas _canvas;

		[SerializeField] UI _ui;

        /// <summary>
        /// These are the sibling indexes the cloud background is moved to. Among UI siblings a
        /// higher index draws later, on top.
        /// </summary>
        [SerializeField] int _homeSiblingIndex;
        [SerializeField] int _squareSiblingIndex;

        [SerializeField] GameObject _cloudBackground;

        [SerializeField] RefAudioClip _backSound;
        [SerializeField] RefAudioClip _backPopupSound;
        [SerializeField] RefAudioClip _showPopupSound;
        [SerializeField] RefAudioClip _nextPageSound;
        [SerializeField] RefAudioClip _clickSound;
        [SerializeField] RefAudioClip _lockedSound;

        /// <summary>
        /// HideAllAds hides slots 0 to _lastAdIndex - 1, so the default of 1 hides only slot 0.
        /// </summary>
        [SerializeField] int _lastAdIndex = 1;
        [SerializeField] bool _hideAllAds;

        [SerializeField,Header("Disable With Amazon")] List<GameObject> _toDisable;

        public UI ui { get { return _ui; }}

        /// <summary>
        /// Screen size in canvas units: a 1080-pixel-wide screen at scale factor 2 gives 540.
        /// </summary>
        public float screenWidth { get { return Screen.width / _canvas.scaleFactor; } }
        public float screenHeight { get { return Screen.height / _canvas.scaleFactor; } }

        public RefAudioClip nextPageSound { get { return _nextPageSound; } }
        public RefAudioClip clickSound { get { return _clickSound; } }
        public RefAudioClip lockedSound { get { return _lockedSound; } }

        void Start()
        {
            if(_hideAllAds)
            {
                MyCollection.HandleAds.DisableAds();
            }

            if(Core.IsAmazon())
            {
                for(int i = 0; i < _toDisable.Count; i++)
                {
                    _toDisable[i].SetActive(false);
                }
            }

            CustomTools.MonoSingleton<MusicManager>.instance.StartUiMusic();

            CustomTools.MonoSingleton<Loader>.instance.LoadAllPacks();
            CustomTools.MonoSingleton<GameBoard>.instance.ComputeGameWindow();

            // Each library gets Init before Load; here Load receives Blast and None.
            CustomTools.MonoSingleton<BubbleLibrary>.instance.Init();
            CustomTools.MonoSingleton<BubbleLibrary>.instance.Load(EBubbleType.Blast);

            CustomTools.MonoSingleton<BubbleStateLibrary>.instance.Init();
            CustomTools.MonoSingleton<BubbleStateLibrary>.instance.Load(EBubbleStateType.None);
        }

        public void HideAllAds()
        {
            for(int i = 0; i < _lastAdIndex; i++)
            {
                PluginUtils.shared.HidePub(i);
            }
        }

        public void PlayBackSound()
        {
            SoundEventManager.I.PlayLocked(_backSound);
        }

        public void PlayBackPopupSound()
        {
            SoundEventManager.I.PlayLocked(_backPopupSound);
        }

        public void PlayShowPopupSound()
        {
            SoundEventManager.I.PlayLocked(_showPopupSound);
        }

        public void PlayNextPageSound()
        {
            SoundEventManager.I.PlayLocked(_nextPageSound);
        }

        public void PlayClickSound()
        {
            SoundEventManager.I.PlayLocked(_clickSound);
        }

        public void HideCloudBackground()
        {
            _cloudBackground.SetActive(false);
         }

        public void SetCloudBackgroundHome()
        {
            _cloudBackground.transform.SetSiblingIndex(_homeSiblingIndex);
            _cloudBackground.SetActive(true);
        }

        public void SetCloudBackgroundSquare()
        {
            _cloudBackground.transform.SetSiblingIndex(_squareSiblingIndex);
            _cloudBackground.SetActive(true);
        }

        public void UiAnimatedFor(float time)
        {
            _ui.animateFor(time);
        }

        public void QuitApplication()
        {
            // In the Editor Application.Quit is ignored, so there only the tracking call has an
            // effect.
            Application.Quit();
            CommonAnalytics.TrackHomeToQuit();
        }

        public IEnumerator Screenshot()
        {
            // The languages are captured in turn. The translation components are gathered once,
            // before the loop, so any created later are not retranslated.
            SystemLanguage[] lang = new SystemLanguage[] { SystemLanguage.Spanish, SystemLanguage.German, SystemLanguage.Russian, SystemLanguage.Turkish, SystemLanguage.ChineseTraditional, SystemLanguage.Japanese, SystemLanguage.Korean };
            TextManager tm = FindObjectOfType<TextManager>();
            TextTranslation[] tts = FindObjectsOfType<TextTranslation>();

            for (int i = 0; i < lang.Length; i++)
            {
                tm.testSystemLanguage = lang[i];
                tm.init();

                for (int t = 0; t < tts.Length; t++)
                {
                    tts[t].translate();
                }

                // The 0.2 s wait lets the retranslated UI render before the capture. The last
                // argument asks for three times the screen resolution.
                yield return new WaitForSeconds(0.2f);
                // The file name joins the language and DateTime.Now.Ticks, so repeated runs do not
                // overwrite earlier shots.
                Application.CaptureScreenshot("Assets/Screenshot/screenshot_" + lang[i] + "_" + DateTime.Now.Ticks + ".png", 3);
            }
        }
    }
}
