/*
 * Controls which menu buttons are shown and switches between panels. Display takes ten flags in a
 * fixed order (settings, skin selector, wallet, back, back square, home, level selector, mini-game
 * back, mini-game pause, discovery) and animates each button in or out. Every call copies its
 * flags into _buffer. The SaveConfigFor methods snapshot _buffer so the matching Display*Config
 * method can restore that button set later. The Show methods and the settings methods change
 * panels either through MenuManager or inside a BlackDissolve transition callback.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class PlayerPanel : MonoSingleton<PlayerPanel>
    {
        [Header("Pans")]
        [SerializeField] Pan _skinPan;
        [SerializeField] Pan _discoveryPan;
        [SerializeField] Pan _topBannerPan;
        [SerializeField] Pan _screenGroup;
        [SerializeField] Pan _homePan;
        [SerializeField] Pan _selectorChallenge;
        [SerializeField] Pan _selectorMiniGames;
        [SerializeField] Pan _settingsFromPanel;


        [Header("Anims")]
        [SerializeField] ArriveAnim _settings;
        [SerializeField] ArriveAnim _skinSelector;
        [SerializeField] ArriveAnim _discovery;
        [SerializeField] ArriveAnim _wallet;
        [SerializeField] ArriveAnim _walletCoins;
        [SerializeField] ArriveAnim _walletCrystals;
        [SerializeField] ArriveAnim _back;
        [SerializeField] ArriveAnim _backSquare;
        [SerializeField] ArriveAnim _home;
        [SerializeField] ArriveAnim _levelSelector;
        [SerializeField] ArriveAnim _backMiniGame;
        [SerializeField] ArriveAnim _pauseMiniGame;

        /// <summary>
        /// This holds the flags of the latest display call. It is sized from the first array it
        /// receives, so a later, longer array would overflow it.
        /// </summary>
        bool[] _buffer;
        /// <summary>
        /// These are snapshots of _buffer taken before switching screens; each one is replayed by
        /// its Display*Config method.
        /// </summary>
        bool[] _skinSelectorSave;
        bool[] _discoverySave;
        bool[] _settingsSave;
        bool[] _giftSave;

        public void Display(bool settings, bool skinSelector, bool wallet, bool back,bool backSquare, bool home, bool levelSelector,bool backMiniGame,bool pauseMiniGame,bool discovery)
        {
            DisplayParams(new bool[] { settings, skinSelector, wallet, back, backSquare, home, levelSelector, backMiniGame, pauseMiniGame,discovery });
        }

        /// <summary>
        /// The order of the index increments must match Display's parameter order, and the array
        /// needs at least ten entries.
        /// </summary>
        void DisplayParams(params bool[] toDisplay) {
            Buffer(toDisplay);

            int i = -1;

            DisplaySettings(toDisplay[++i]);
            DisplaySkinSelector(toDisplay[++i]);
            DisplayWallet(toDisplay[++i]);
            DisplayBack(toDisplay[++i]);
            DisplayBackSquare(toDisplay[++i]);
            DisplayHome(toDisplay[++i]);
            DisplayLevelSelector(toDisplay[++i]);
            DisplayMiniGameBack(toDisplay[++i]);
            DisplayMiniGamePause(toDisplay[++i]);
            DisplayDiscovery(toDisplay[++i]);
        }

        /// <summary>
        /// Values are copied instead of keeping the caller's array, so replaying a saved snapshot
        /// never aliases it to _buffer, and later Display calls don't overwrite saved snapshots.
        /// </summary>
        void Buffer(bool[] toDisplay) {
            if (_buffer == null)
            {
                _buffer = new bool[toDisplay.Length];
            }

            for (int i = 0; i < toDisplay.Length; i++)
            {
                _buffer[i] = toDisplay[i];
            }
        }

        /// <summary>
        /// Must come after at least one display call; until then _buffer is null and reading its
        /// Length throws.
        /// </summary>
        public void SaveConfigForSkinSelector() {
            if (_skinSelectorSave == null)
            {
                _skinSelectorSave = new bool[_buffer.Length];
            }

            for (int i = 0; i < _buffer.Length; i++)
            {
                _skinSelectorSave[i] = _buffer[i];
            }
        }

        public void SaveConfigFoDiscovery() {
            if (_discoverySave == null)
            {
                _discoverySave = new bool[_buffer.Length];
            }

            for (int i = 0; i < _buffer.Length; i++)
            {
                _discoverySave[i] = _buffer[i];
            }
        }

        public void SaveConfigForSettings()
        {
            if(_settingsSave == null)
            {
                _settingsSave = new bool[_buffer.Length];
            }

            for (int i = 0; i < _buffer.Length; i++)
            {
                _settingsSave[i] = _buffer[i];
            }
        }

        public void SaveConfigForGift() {
            if (_giftSave == null)
            {
                _giftSave = new bool[_buffer.Length];
            }

            for (int i = 0; i < _buffer.Length; i++)
            {
                _giftSave[i] = _buffer[i];
            }
        }

		/// <summary>
		/// Home shows the skin selector, wallet, home and discovery buttons.
		/// </summary>
		public void DisplayHome()
		{
			Display(false,true,true,false,false,true,false,false,false,true);
		}

        /// <summary>
        /// When only is true, just the level selector is shown; when it is false, the skin
        /// selector, wallet and discovery buttons are shown with it.
        /// </summary>
        public void DisplaySelector(bool only)
        {
            Display(false,!only,!only,false,false,false,true,false,false,!only);
        }

        /// <summary>
        /// Uses the same flags as DisplayHomeForGameOver and DisplayOnlyWallet: only the wallet
        /// stays visible.
        /// </summary>
        public void DisplaySelectorForGameOver()
        {
            Display(false,false,true, false, false, false, false, false, false,false);
        }

        public void DisplayHomeForGameOver()
		{
			Display(false,false,true,false,false,false,false,false,false,false);
		}

        public void DisplayOnlyWallet()
        {
            Display(false,false,true,false,false,false,false,false,false, false);
        }

        /// <summary>
        /// Replays the flags saved by SaveConfigForSkinSelector. If nothing was saved, the null
        /// array makes DisplayParams throw.
        /// </summary>
        public void DisplaySkinSelectorConfig()
        {
            DisplayParams(_skinSelectorSave);
        }

        public void DisplayDiscoveryConfig() {
            DisplayParams(_discoverySave);
        }

        public void DisplaySettingsConfig()
        {
            DisplayParams(_settingsSave);
        }

        public void DisplayGiftConfig() {
            DisplayParams(_giftSave);
        }

        public void DisplaySettings(bool display)
        {

        }

        public void DisplaySkinSelector(bool display)
        {
          InternalDisplay(display,_skinSelector);
        }

        void DisplayWallet(bool display)
        {
            InternalDisplay(display, _wallet);
        }


        void DisplayBack(bool display)
        {
            InternalDisplay(display, _back);
        }

        void DisplayBackSquare(bool display)
        {
            InternalDisplay(display, _backSquare);
        }

        void DisplayHome(bool display)
        {
            InternalDisplay(display, _home);
        }

        void DisplayLevelSelector(bool display)
        {
            InternalDisplay(display, _levelSelector);
        }

        void DisplayMiniGameBack(bool display)
        {
            InternalDisplay(display, _backMiniGame);
        }

        void DisplayMiniGamePause(bool display)
        {
            InternalDisplay(display, _pauseMiniGame);
        }

        void DisplayDiscovery(bool display)
        {
            InternalDisplay(display, _discovery);
        }

        /// <summary>
        /// Acts only when the requested state differs from anim.shown, so repeating the same flags
        /// doesn't restart an animation. A hidden button's object is deactivated only when the Hide
        /// callback runs.
        /// </summary>
        void InternalDisplay(bool display, ArriveAnim anim)
        {
            if (display && !anim.shown)
            {
                anim.gameObject.SetActive(true);
                anim.StartAnim();
            }

            if (!display && anim.shown)
            {
                anim.Hide(() => { anim.gameObject.SetActive(false); });
            }
        }

        /// <summary>
        /// Every button is hidden except the back-square button, which follows the argument.
        /// </summary>
        public void DisplayForBackSquare(bool backSquare)
        {
            Display(false, false, false, false, backSquare, false, false,false,false, false);
        }

        /// <summary>
        /// The settings, wallet and back flags are always set; the skin selector and discovery
        /// flags follow the argument.
        /// </summary>
        public void DisplayWithBack(bool skinSelector)
        {
            Display(true,skinSelector,true,true,false,false,false,false,false, skinSelector);
        }

        public void DisplayWithoutBack(bool skinSelector)
        {
            Display(true, skinSelector, true, false, false,false, false, false, false, skinSelector);
        }

        /// <summary>
        /// Hides every button through its hide animation.
        /// </summary>
        public void Hide()
        {
            Display(false,false,false,false,false,false,false,false, false,false);
        }

        /// <summary>
        /// Saves the current button set first so DisplaySkinSelectorConfig can restore it, leaves
        /// only the wallet and back buttons, and opens the skin and top banner panels inside the
        /// transition callback.
        /// </summary>
        public void ShowOnlySkinSelector()
        {
            SaveConfigForSkinSelector();
            Display(false,false,true,true,false,false,false,false, false,false);

            System.Action after = () => {
                _skinPan.gameObject.SetActive(true);
                _topBannerPan.gameObject.SetActive(true);
            };
            MonoSingleton<BlackDissolve>.instance.DoTransition(after);
        }

        /// <summary>
        /// Works the same way as ShowOnlySkinSelector, but saves into the discovery slot and opens
        /// the discovery panel.
        /// </summary>
        public void ShowOnlyDiscovery() {
            SaveConfigFoDiscovery();
            Display(false, false, true, true, false,false, false, false, false,false);

            System.Action after = () => {
                _discoveryPan.gameObject.SetActive(true);
                _topBannerPan.gameObject.SetActive(true);
            };
            MonoSingleton<BlackDissolve>.instance.DoTransition(after);
        }

		public void ShowOnlyHome()
		{
			MonoSingleton<MenuManager>.instance.ui.ShowOnly(_homePan);
            _screenGroup.gameObject.SetActive(true);
            MonoSingleton<MenuManager>.instance.SetCloudBackgroundHome();
        }

        /// <summary>
        /// Arcade mode also quits the running game, while mini-game mode resets the home cloud
        /// background; any other mode does nothing.
        /// </summary>
        public void ShowLevelSelector()
        {
            var mode = MainManager.instance.mode;
            if (mode == EGameMode.Arcade)
            {
                MonoSingleton<MenuManager>.instance.ui.ShowOnly(_selectorChallenge);
                MainManager.instance.QuitGame();
                _topBannerPan.gameObject.SetActive(true);
                _screenGroup.gameObject.SetActive(true);
            }
            if (mode == EGameMode.MiniGame)
            {
                MonoSingleton<MenuManager>.instance.ui.ShowOnly(_selectorMiniGames);
                _topBannerPan.gameObject.SetActive(true);
                _screenGroup.gameObject.SetActive(true);

                MonoSingleton<MenuManager>.instance.SetCloudBackgroundHome();
            }
        }

        /// <summary>
        /// The settings panel turns on only when the transition runs its callback;
        /// BackFromSettingsPanel turns it off the same way.
        /// </summary>
        public void OnSettings()
        {
            System.Action after = () => {
                _settingsFromPanel.gameObject.SetActive(true);
            };
            MonoSingleton<BlackDissolve>.instance.DoTransition(after);
        }

        public void BackFromSettingsPanel()
        {
            System.Action after = () => {
                _settingsFromPanel.gameObject.SetActive(false);
            };
            MonoSingleton<BlackDissolve>.instance.DoTransition(after);
        }
    }
}
