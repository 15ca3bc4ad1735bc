/*
 * Builds the skin grid for the life whose tab is selected, and handles selecting, buying and
 * unlocking skins. Init clears the pooled buttons and builds the skin list once, sorted by price
 * category and payment order. It then sets up the tab bubbles and asks the GridSizer for the rows,
 * using Construct for each button and SetSkins for the finished list. Each button's locked,
 * selected and new state and its click action come from SkinProgression and SkinConfig for
 * selectedLife. Clicks on unlocked skins select them; clicks on locked skins go to OnUnlock, which
 * spends coins or crystals, counts watched videos or shows a toast. The scroll position is stored
 * per life in PlayerPrefData.TabSliders.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using CustomTools;
using MemoryManagement;
using CustomAnim;
using MyCollection;

namespace ixvito
{
    public class SkinSelector : MonoSingleton<SkinSelector>
    {
        #region Datas



        /// <summary>
        /// Persisted and 1-based. The matching tab index and the SkinConfig random slot are
        /// selectedLife - 1.
        /// </summary>
        public int selectedLife
        {
            get
            {
                return MonoSingleton<PlayerPrefData>.instance.SkinSelector_SelectedLife.val;
            }
            private set
            {
                MonoSingleton<PlayerPrefData>.instance.SkinSelector_SelectedLife.val = value;
            }
        }

        /// <summary>
        /// Skins listed here show the new badge, but only while they are still locked.
        /// </summary>
        [SerializeField]
        [Header("Skins")]
        private List<ESkinName> _news = new List<ESkinName>();

        /// <summary>
        /// Skipped when the list is built, so these skins get no button at all.
        /// </summary>
        [SerializeField]
        private List<ESkinName> _toIgnore = new List<ESkinName>();

        /// <summary>
        /// Pairs a skin with its payment data. After sorting, a token's position in _skinToInclude
        /// is the grid index of that skin's button.
        /// </summary>
        private class SkinPaymentToken
        {
            public SkinPayment Payment;
            public ESkinName SkinName;

            public SkinPaymentToken(ESkinName skinName, SkinPayment payment)
            {
                SkinName = skinName;
                Payment = payment;
            }
        }

        [Header("Tab Specs")]
        [SerializeField]
        private Sprite _selectedTabSprite;

        [SerializeField]
        private Sprite _unselectedTabSprite;

        /// <summary>
        /// The row count is ceil(skins / columns). For example, 23 skins in 5 columns give
        /// ceil(4.6) = 5 rows.
        /// </summary>
        [SerializeField]
        private int _columns;

        [SerializeField]
        private UiSkinButton _model;

        [Header("Sounds")]
        [SerializeField]
        private RefAudioClip _onBuySound;
        [SerializeField]
        private RefAudioClip _cantBuySound;
        [SerializeField]
        private RefAudioClip _selectionSound;

        [Header("Tempo Buy")]
        [SerializeField]
        private float _delay;
        private DelayedActionAnim _delayedAction;

        [SerializeField]
        [Header("Prices")]
        private List<PaymentSpecs> _paymentSpecs = new List<PaymentSpecs>();
        /// <summary>
        /// Built lazily from _paymentSpecs. Two specs with the same Type make Dictionary.Add throw,
        /// and a payment type with no spec makes the lookups in SkinCompare and GetPrice throw.
        /// </summary>
        private Dictionary<EPaymentType, PaymentSpecs> _paymentSpecsByType;

        /// <summary>
        /// PricePerCategory is indexed by a skin's priceCategory. Order breaks ties between skins
        /// of the same category when sorting.
        /// </summary>
        [Serializable]
        private class PaymentSpecs
        {
            public EPaymentType Type;
            public int Order;
            public List<int> PricePerCategory = new List<int>();
        }

        [SerializeField]
        private int _basePrice = 20;

        /// <summary>
        /// -1 means no button is known to be selected. RefreshButton sets it whenever it meets the
        /// selected skin.
        /// </summary>
        private int _currentSelectedIndex;
        private List<SkinPaymentToken> _skinToInclude = new List<SkinPaymentToken>();
        private List<UiSkinButton> _skins = new List<UiSkinButton>();
        private float _slider;
        /// <summary>
        /// Created on the first Construct call and sized to the skin count at that time.
        /// </summary>
        private UnityPool _pool;
        private int _skinSize;


        #endregion

        [Header("Linking")]
        [SerializeField]
        private GridSizer _grid;
        [SerializeField]
        private ScrollRect _scroll;
        [SerializeField]
        private List<SkinTab> _tabs = new List<SkinTab>();

        [SerializeField]
        private Pan _skinSelectorPan;

        [SerializeField]
        private Pan _giftPan;

        [SerializeField]
        private MisteryPack _misteryPack;

        /// <summary>
        /// The index is a price category. An index past the coin price list returns int.MaxValue
        /// instead of throwing; with three coin prices, index 3 gives int.MaxValue. A missing Coins
        /// spec makes the dictionary lookup throw.
        /// </summary>
        public int GetCoinPrice(int index)
        {
            InitPaymentSpecs();
            PaymentSpecs specs = _paymentSpecsByType[EPaymentType.Coins];
            if (specs.PricePerCategory.Count <= index)
            {
                return int.MaxValue;
            }
            return specs.PricePerCategory[index];
        }

        #region monos

        private void Awake()
        {
            _delayedAction = new DelayedActionAnim();
        }

        private void Start()
        {
            // Every scroll movement is saved under the current life, so switching tabs can restore
            // each tab's own position.
            _scroll.onValueChanged.AddListener(v => { SaveSliderValue(v.y); });
        }

        private void SaveSliderValue(float value)
        {
            MonoSingleton<PlayerPrefData>.instance.TabSliders[selectedLife] = value;
        }

        #endregion

        public void OnDisable()
        {
            // Clear is skipped when the UnityPoolTable instance is null, so buttons are not
            // released without a pool table.
            if (MonoSingleton<UnityPoolTable>.instance != null)
            {
                Clear();
            }
        }

        /// <summary>
        /// Order matters here. The saved slider is cached before the grid is built and reapplied
        /// afterwards, in SetSkins and at the end, so scroll changes made while building do not
        /// replace the restored position. _skinSize is set before _grid.Init because Construct uses
        /// it for bounds and for the pool size.
        /// </summary>
        public void Init()
        {
            MonoSingleton<NotifSkin>.instance.Desactivate();
            _slider = MonoSingleton<PlayerPrefData>.instance.TabSliders[selectedLife];
            Clear();
            // Reset so that only buttons refreshed during construction can set the selected index
            // again.
            _currentSelectedIndex = -1;
            MonoSingleton<SkinLibrary>.instance.Init();
            FindSkinsToInclude();
            InitSelection();
            _skinSize = _skinToInclude.Count;
            int line = Mathf.CeilToInt(_skinSize / (float)_columns);
            _grid.Init(_columns, line,Construct, SetSkins);
            _scroll.verticalNormalizedPosition = _slider;
            MonoSingleton<MusicManager>.instance.StartSkinSelectorMusic();
        }

        public void RefreshMisteryPack()
        {
            _misteryPack.Refresh();
        }

        /// <summary>
        /// Idempotent: the dictionary is built only on the first call.
        /// </summary>
        private void InitPaymentSpecs()
        {
            if (_paymentSpecsByType != null)
                return;
            _paymentSpecsByType = new Dictionary<EPaymentType, PaymentSpecs>();
            for (int i = 0; i < _paymentSpecs.Count; i++)
            {
                _paymentSpecsByType.Add(_paymentSpecs[i].Type, _paymentSpecs[i]);
            }
        }

        /// <summary>
        /// Runs only once. Later calls reuse the list, so changes to _toIgnore after the first
        /// build are not picked up. Skins come from casting each integer from 0 to the enum count
        /// minus one. None gets an empty SkinPayment instead of a library lookup.
        /// </summary>
        private void FindSkinsToInclude()
        {
            if (_skinToInclude.Count > 0)
                return;

            InitPaymentSpecs();
            int skinAmount = EnumHelper.CountOf<ESkinName>();
            for (int i = 0; i < skinAmount; i++)
            {
                ESkinName skin = (ESkinName)i;
                if (_toIgnore.Contains(skin)) continue;
                SkinPayment payment = skin == ESkinName.None ? new SkinPayment() : MonoSingleton<SkinLibrary>.instance.GetSkinPayment(skin);
                SkinPaymentToken token = new SkinPaymentToken(skin, payment);
                _skinToInclude.Add(token);
            }
            _skinToInclude.Sort(SkinCompare);
        }

        /// <summary>
        /// Puts None first, then sorts by ascending price category, then by the Order of the
        /// payment type. For example, two category-1 skins paid with Coins (Order 0) and Video
        /// (Order 2) place the coin skin first. List.Sort is not stable, so skins that compare
        /// equal may come in any order.
        /// </summary>
        private int SkinCompare(SkinPaymentToken a, SkinPaymentToken b)
        {
            if (a.SkinName == ESkinName.None)
                return -1;
            if (b.SkinName == ESkinName.None)
                return 1;

            if (a.Payment.priceCategory != b.Payment.priceCategory)
                return a.Payment.priceCategory.CompareTo(b.Payment.priceCategory);

            int aOrder = _paymentSpecsByType[a.Payment.paymentType].Order;
            int bOrder = _paymentSpecsByType[b.Payment.paymentType].Order;

            return aOrder.CompareTo(bOrder);
        }

        private void Refresh()
        {
            // Reset before the loop. The RefreshButton call that meets the selected skin sets the
            // index again.
            _currentSelectedIndex = -1;
            for (int i = 0; i < _skins.Count; i++)
            {
                RefreshButton(i);
            }
        }

        private bool ButtonIsLocked(ESkinName skinName)
        {
            // None is never locked, so the default skin can always be selected.
            return skinName != ESkinName.None && !MonoSingleton<SkinProgression>.instance.IsUnlock(skinName, selectedLife);
        }

        private bool ButtonIsSelected(ESkinName skinName)
        {
            // When the life's slot is random, no button counts as selected. IsRandom takes the
            // 0-based slot, while GetSkinNameFromLife takes the 1-based life.
            bool isSelected = !MonoSingleton<SkinConfig>.instance.IsRandom(selectedLife - 1);
            if (isSelected)
            {
                ESkinName currentSkinNAme = MonoSingleton<SkinConfig>.instance.GetSkinNameFromLife(selectedLife);
                isSelected = skinName == currentSkinNAme;
            }
            return isSelected;
        }

        private void RefreshBackgroundTabs()
        {
            for (int i = 0; i < _tabs.Count; i++)
            {
                if (i == selectedLife - 1)
                {
                    _tabs[i].SetBackgroundSprite(_selectedTabSprite);
                    _tabs[i].SetFilter(false);
                    _tabs[i].StartAnims();
                }
                else
                {
                    _tabs[i].SetBackgroundSprite(_unselectedTabSprite);
                    _tabs[i].SetFilter(true);
                    _tabs[i].StopAnims();
                }
            }
            // Restores the scroll position saved for the newly selected tab.
            _scroll.verticalNormalizedPosition = MonoSingleton<PlayerPrefData>.instance.TabSliders[selectedLife];
        }

        private void RefreshButton(int index)
        {
            RefreshButton(_skins[index], index);
        }

     
        /// <summary>
        /// The click action depends on state: locked buttons get OnUnlock, the selected button gets
        /// no action, and the others get OnSkinSelection. The closure captures the index so each
        /// button reports its own grid position.
        /// </summary>
        private void RefreshButton(UiSkinButton skin,int index)
        {

            ESkinName skinName = skin.skinName;
            bool locked = ButtonIsLocked(skinName);
            bool selected = ButtonIsSelected(skinName);
            bool isNew = _news.Contains(skinName);
            if (selected)
                _currentSelectedIndex = index;
            Action action = null;
            Action<int> buttonAction = GetButtonAction(locked, selected);
            if (buttonAction != null)
                action = () => { buttonAction(index); };

            skin.Refresh(selectedLife, action, isNew , locked, selected);
            // Video buttons show the videos still needed, not the full price.
            if (skin.paymentType == EPaymentType.Video)
            {
                skin.RefreshVideoPayment(GetPrice(index));
            }

            // Refresh skin 
            Material mat = MonoSingleton<SkinLibrary>.instance.GetUiMaterial(selectedLife);
            skin.SetMaterial(mat);
        }

        

        /// <summary>
        /// Tab i belongs to life i + 1. A fixed skin is shown as a bubble with that life's
        /// material; a random slot shows the mistery bubble instead. Tab backgrounds are refreshed
        /// at the end, after every tab has a bubble for StartAnims and StopAnims.
        /// </summary>
        private void InitSelection()
        {
            for (int i = 0; i < _tabs.Count; i++)
            {

                bool isRandom = MonoSingleton<SkinConfig>.instance.IsRandom(i);
                int life = i + 1;
                if (!isRandom)
                {
                    ESkinName skinName = MonoSingleton<SkinConfig>.instance.GetSkinNameFromLife(life);
                    _tabs[i].InitBubble(EBubbleType.Blast, skinName, life);
                    _tabs[i].SetBubbleMaterial(MonoSingleton<SkinLibrary>.instance.GetUiMaterial(i + 1));
                }

                _tabs[i].SetMisteryBubble(_misteryPack, isRandom);
            }
            RefreshBackgroundTabs();
        }

        /// <summary>
        /// Called by the grid with the buttons it built. The scroll is reapplied because the layout
        /// can change it.
        /// </summary>
        private void SetSkins(List<UiSkinButton> skins)
        {
            _skins = skins;
            _scroll.verticalNormalizedPosition = _slider;
        }

        /// <summary>
        /// Each Release returns a button to its pool, and its OnRelease also releases the bubble.
        /// </summary>
        private void Clear()
        {
            for (int i = 0; i < _skins.Count; i++)
            {
                _skins[i].Release();
            }
            _skins.Clear();
        }

        /// <summary>
        /// Indices at or past _skinSize return null without touching the pool. Each new button is
        /// refreshed straight away, so _currentSelectedIndex is set while the grid is being built.
        /// </summary>
        private UiSkinButton Construct(int index)
        {
            if (index >= _skinSize)
            {
                return null;
            }

            if (_pool == null)
            {
                _pool = MonoSingleton<UnityPoolTable>.instance.AddPool(_model, (uint)_skinSize);
            }

            ESkinName skinName = _skinToInclude[index].SkinName;
            UiSkinButton skin = (UiSkinButton)_pool.GetFreeResource();
            EPaymentType paymentType = _skinToInclude[index].Payment.paymentType;
            int price = GetPrice(index);
            skin.InitButton(skinName, paymentType ,price);
            RefreshButton(skin, index);
            return skin;
        }

        /// <summary>
        /// Returns 0 when the payment type has no prices. For Video with getCurrent true, the
        /// videos already watched for this life and skin are subtracted: a price of 3 with 1 video
        /// watched gives 2. OnUnlock passes false to get the full count, which OnVideoSuccess
        /// compares with the running total.
        /// </summary>
        private int GetPrice(int buttonindex, bool getCurrent = true)
        {
            EPaymentType payment = _skinToInclude[buttonindex].Payment.paymentType;
            int priceCategory = _skinToInclude[buttonindex].Payment.priceCategory;
            if (_paymentSpecsByType[payment].PricePerCategory.Count == 0)
            {
                return 0;
            }
            int price = _paymentSpecsByType[payment].PricePerCategory[priceCategory];
            if (getCurrent && payment == EPaymentType.Video)
            {
                int skin = (int)_skinToInclude[buttonindex].SkinName;
                price -= MonoSingleton<PlayerPrefData>.instance.VideoDoneForSkins[selectedLife, skin];
            }
            return price;
        }


        private Action<int> GetButtonAction(bool locked, bool selected = false)
        {

            if (locked)
            {
                return OnUnlock;
            }

            if (selected)
            {
                return null;
            }

            return OnSkinSelection;
        }

        /// <summary>
        /// The random flag is cleared before the skin is set, so ButtonIsSelected sees a fixed
        /// skin. Only the previously selected button and the new one are refreshed, then the tabs
        /// are rebuilt to show the new bubble.
        /// </summary>
        private void OnSkinSelection(int index)
        {
            ESkinName skin = _skins[index].skinName;

            // Set random to false
            MonoSingleton<SkinConfig>.instance.SetIsRandom(selectedLife - 1, false);
            _misteryPack.Refresh();

            // Set skin
            MonoSingleton<SkinConfig>.instance.SetSkin(selectedLife, skin);

            if (_currentSelectedIndex >= 0)
                RefreshButton(_currentSelectedIndex);
            _currentSelectedIndex = index;
            RefreshButton(index);
            InitSelection();

            // Plays sounds
            SoundEventManager.I.PlayLocked(_selectionSound);
            MonoSingleton<BubbleVoiceManager>.instance.Play("happy");

            // Tracking
            MonoSingleton<HandleTracking>.instance.SkinSelector_Select(SkinTracking(selectedLife, skin));
        }

        private string SkinTracking(int life, ESkinName name)
        {
            // For example, life 2 and skin value 7 give "L2-S007".
            return "L" + life + "-S" + ((int)name).ToString("000");
        }

        /// <summary>
        /// Uses the full price, not the remaining one. Coins and crystals are spent and the skin is
        /// unlocked at once, while selecting it is deferred to the gift panel through the during
        /// action.
        /// </summary>
        private void OnUnlock(int index)
        {
            EPaymentType payment = _skins[index].paymentType;
            ESkinName skinName = _skins[index].skinName;
            int price = GetPrice(index, false);
            switch (payment)
            {
                case EPaymentType.Coins:
                    if (MonoSingleton<Wallet>.instance.coins >= price)
                    {
                        // Set Skin selection
                        MonoSingleton<Wallet>.instance.EarnCoins(-price);
                        MonoSingleton<SkinProgression>.instance.Unlock(skinName, selectedLife);

                        // Tracking Skin 
                        MonoSingleton<HandleTracking>.instance.SkinSelector_Buy(SkinTracking(selectedLife, skinName));

                        Action during = () => 
                        {
                            OnSkinSelection(index);
                            RefreshButton(index);
                        };

                        // Sound and delay for gift panel
                        SoundEventManager.I.PlayLocked(_onBuySound);
                        // The UI is marked as animated for 0.2 s longer than the delay, which
                        // covers the moment the gift panel opens.
                        MonoSingleton<MenuManager>.instance.UiAnimatedFor(_delay + 0.2f);
                        _delayedAction.Start(_delay, 0, () =>{ DisplayGift(skinName, during); });
                    }
                    else
                    {
                        SoundEventManager.I.PlayLocked(_cantBuySound);
                        MonoSingleton<ToastManager>.instance.DisplayOnNotEnoughCoins();
                    }
                    break;
                case EPaymentType.Crystals:
                    if (MonoSingleton<Wallet>.instance.crystals >= price)
                    {
                        // Set Skin selection
                        MonoSingleton<Wallet>.instance.EarnCrystals(-price);
                        MonoSingleton<SkinProgression>.instance.Unlock(skinName, selectedLife);

                        // Tracking Skin 
                        MonoSingleton<HandleTracking>.instance.SkinSelector_Buy(SkinTracking(selectedLife, skinName));

                        Action during = () =>
                        {
                            OnSkinSelection(index);
                            RefreshButton(index);
                        };

                        // Sound and delay for gift panel
                        SoundEventManager.I.PlayLocked(_onBuySound);
                        MonoSingleton<MenuManager>.instance.UiAnimatedFor(_delay + 0.2f);
                        _delayedAction.Start(_delay, 0,() => { DisplayGift(skinName, during); });
                    }
                    else
                    {
                        SoundEventManager.I.PlayLocked(_cantBuySound);
                        MonoSingleton<ToastManager>.instance.DisplayOnNotEnoughCrystals();
                    }
                    break;
                case EPaymentType.Video:
                    // Nothing changes until the video callback runs. The tracking label passed
                    // along carries the life and skin.
                    MonoSingleton<VideoHandle>.instance.OnVideo(() => { OnVideoSuccess(skinName, index, price); }, "VideoSkin/" + SkinTracking(selectedLife, skinName));
                    MonoSingleton<MenuManager>.instance.PlayClickSound();
                    break;
                // These payment types cannot be bought here; each just shows its own toast and
                // plays the can't-buy sound.
                case EPaymentType.ChallengeLocked:
                    MonoSingleton<ToastManager>.instance.DisplayOnLockedChallengeSkin();
                    SoundEventManager.I.PlayLocked(_cantBuySound);
                    break;
                case EPaymentType.MiniGameLocked:
                    MonoSingleton<ToastManager>.instance.DisplayOnLockedMiniGameSkin();
                    SoundEventManager.I.PlayLocked(_cantBuySound);
                    break;
                case EPaymentType.DiscoveryLocked:
                    MonoSingleton<ToastManager>.instance.DisplayOnLockedDiscoverySkin();
                    SoundEventManager.I.PlayLocked(_cantBuySound);
                    break;
            }
        }

         private void DisplayGift(ESkinName skinName,  Action during)
        {
            // Launch GiftPanel
            MonoSingleton<GiftPanel>.instance.InitOnlySkin(skinName , selectedLife , during);
            _giftPan.gameObject.SetActive(true);
        }

        /// <summary>
        /// Adds one watched video, then unlocks once the count equals the full price. With a price
        /// of 3, the third video unlocks the skin and opens the gift panel without the coin delay;
        /// after the first video the button shows 3 - 1 = 2.
        /// </summary>
        private void OnVideoSuccess(ESkinName skinName, int buttonIndex, int price)
        {
            int skin = (int)skinName;
            MonoSingleton<PlayerPrefData>.instance.VideoDoneForSkins[selectedLife, skin] += 1;
            if (MonoSingleton<PlayerPrefData>.instance.VideoDoneForSkins[selectedLife, skin] == price)
            {
                MonoSingleton<SkinProgression>.instance.Unlock(skinName ,selectedLife);
                Action during = () =>
                {
                    OnSkinSelection(buttonIndex);
                    RefreshButton(buttonIndex);
                };
                DisplayGift(skinName, during);
                MonoSingleton<HandleTracking>.instance.SkinSelector_Buy(SkinTracking(selectedLife, skinName));
            }
            else
            {
                int priceCount = price - MonoSingleton<PlayerPrefData>.instance.VideoDoneForSkins[selectedLife,skin];
                _skins[buttonIndex].RefreshVideoPayment(priceCount);
            }
        }

        /// <summary>
        /// SetFullRandom runs first so the refreshed button no longer reads as selected. The index
        /// is then forced to -1, whatever that refresh set.
        /// </summary>
        public void OnMisteryBubbleSelection(bool value)
        {
            MonoSingleton<SkinConfig>.instance.SetFullRandom(value);
            if (_currentSelectedIndex >= 0)
                RefreshButton(_currentSelectedIndex);
            _currentSelectedIndex = -1;
            InitSelection();
            MonoSingleton<HandleTracking>.instance.SkinSelector_Custom("Mistery/"+value);
        }

        /// <summary>
        /// Switching tabs persists the life, then restyles the tabs and refreshes every button for
        /// the new life.
        /// </summary>
        public void SetCurrentSelection(int life)
        {
            selectedLife = life;
            RefreshBackgroundTabs();
            Refresh();
        }

        public void OnBack()
        {
            // Runs inside the dissolve transition, so the panel is hidden only when the transition
            // calls it.
            Action during = () =>
            {
                _skinSelectorPan.gameObject.SetActive(false);
                MonoSingleton<MenuManager>.instance.PlayBackSound();
                PluginUtils.shared.ShowPub(0);
            };
            MonoSingleton<BlackDissolve>.instance.DoTransition(during);
            
        }
    }
}
