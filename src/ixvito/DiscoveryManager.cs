/*
 * Runs a saved discovery loop with four phases: the player donates coins until a level-based
 * target is reached, launches a rocket, waits a fixed real-time interval, then collects a list of
 * chest objects. Phase, level, donation, launch time and opened chest count all live in
 * PlayerPrefData, so the properties here only read and write those saved values, and Init rebuilds
 * the whole screen from them. Update polls RefreshTimer every frame, which moves Waiting to
 * Collect once the travel time has passed. The Refresh methods set dialogs, the button and
 * progress from the current phase, and the Swap methods combine them on each transition. Chest
 * contents are rebuilt on demand from a seed of level and device id, so the saved opened count can
 * skip chests already opened.
 */
using System;
using System.Collections.Generic;
using AndroidPlugin;
using CustomAnim;
using CustomTools;
using MyCollection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ixvito
{
    public class DiscoveryManager : MonoSingleton<DiscoveryManager>
    {
        /// <summary>
        /// The donation target is _basePrice + _stepPrice * level; the little and big amounts are
        /// the fixed coin gifts offered by the donation popup.
        /// </summary>
        [SerializeField, Header("Specs")]
        int _basePrice;
        [SerializeField]
        int _stepPrice;
        [SerializeField]
        int _littleDonationAmount;
        [SerializeField]
        int _bigDonationAmount;

        /// <summary>
        /// Seconds from launch until the rocket can be collected; used both by the countdown in
        /// RefreshTimer and by the notification date in AddNotif.
        /// </summary>
        [SerializeField]
        int _rocketTravelTimeInSecs = 10;

        [SerializeField, Header("Global Linking")]
        AdvancedButton _button;
        [SerializeField]
        Image _buttonImage;
        /// <summary>
        /// Placed on the main button image in the Launch and Collect phases; _defaultMaterial is
        /// used in Donation and Waiting.
        /// </summary>
        [SerializeField]
        Material _chingMaterial;
        [SerializeField]
        Material _defaultMaterial;
        [SerializeField]
        Text _buttonText;

        [SerializeField]
        RocketAnim _rocket;

        [SerializeField, Header("Donations")]
        GameObject _donationLeftDialog;
        [SerializeField]
        CustomTools.CustomCount _littleDonationText;
        [SerializeField]
        CustomTools.CustomCount _bigDonationText;

        [SerializeField]
        GameObject _progressDialog;
        [SerializeField]
        List<Text> _progressTexts;
        [SerializeField]
        Slider _progressSlider;

        /// <summary>
        /// RefreshProgress scans this list from the last entry down and shows the sprite of the
        /// first entry whose Ratio the progress reaches, so entries are expected in ascending Ratio
        /// order.
        /// </summary>
        [SerializeField, Header("Progress Anims")]
        List<ProgressAnim> _coinProgress = new List<ProgressAnim>();

        [Serializable]
        class ProgressAnim
        {
            public Sprite Sprite;
            public float Ratio;
        }

        [SerializeField]
        Image _coinProgressImage;

        [SerializeField]
        Image _rocketDetroyedEffect;

        [SerializeField]
        Image _littleDonationBackground;
        [SerializeField]
        Image _bigDonationBackground;
        [SerializeField]
        Image _maxDonationBackground;

        [SerializeField]
        Sprite _donationEnableSprite;
        [SerializeField]
        Sprite _donationDisableSprite;

        [SerializeField]
        AdvancedButton _littleDonationButton;
        [SerializeField]
        AdvancedButton _bigDonationButton;
        [SerializeField]
        AdvancedButton _maxDonationButton;

        [SerializeField]
        RefAudioClip _donationEnableSound;
        [SerializeField]
        RefAudioClip _donationDisableSound;

        [SerializeField, Header("Waiting")]
        GameObject _timerDialog;
        [SerializeField]
        Text _timerText;

        // Vars to show
        string _timerString;

        #region Var Generated

        /// <summary>
        /// Read every frame by DiscoveryTimer; RefreshTimer sets it to the upper-cased phase label,
        /// or to a countdown while Waiting.
        /// </summary>
        public string timerString { get { return _timerString; } }

        #endregion

        // Game Vars
        RandomGenerator _random;
        /// <summary>
        /// True in every phase except Waiting, and in Waiting once the travel time has run out;
        /// DiscoveryTimer uses it to toggle its object.
        /// </summary>
        bool _ready;

        /// <summary>
        /// These properties keep no field of their own: each get and set goes straight to
        /// PlayerPrefData, so phase, level and donation survive restarts.
        /// </summary>
        int level { get { return PlayerPrefData.instance.DiscoveryLevel.val; } set { PlayerPrefData.instance.DiscoveryLevel.val = value; } }

        int currentDonation { get { return PlayerPrefData.instance.DiscoveryDonation.val; } set { PlayerPrefData.instance.DiscoveryDonation.val = value; } }

        /// <summary>
        /// The phase is saved as its int value, so the order of the Phase members is part of the
        /// saved data.
        /// </summary>
        Phase currentPhase { get { return (Phase)PlayerPrefData.instance.DiscoveryPhase.val; } set { PlayerPrefData.instance.DiscoveryPhase.val = (int)value; } }

        enum Phase
        {
            Donation,
            Launch,
            Waiting,
            Collect
        }

        /// <summary>
        /// Example: base 100, step 50 and level 2 give a target of 200 coins; Launch increments
        /// level, so each trip costs one more step.
        /// </summary>
        int targetPrice { get { return _basePrice + _stepPrice * level; } }

        /// <summary>
        /// Fixed-amount donations are not capped, so this can fall below zero after a gift that
        /// overshoots the target.
        /// </summary>
        int missingCoins { get { return targetPrice - currentDonation; } }

        #region Collect Method Vars

        [SerializeField, Header("Collect")]
        GameObject _treasure;

        [SerializeField]
        ChestPanel _chestPanel;

        /// <summary>
        /// Returned as a copy when level equals 1, instead of the seeded draw.
        /// </summary>
        [SerializeField, Header("First Chest")]
        List<DiscoveryObject> _firstChestContaining = new List<DiscoveryObject>();

        /// <summary>
        /// Both bounds are inclusive. Junk only pads the list up to the drawn count, and specific,
        /// crystal and coin objects are never removed, so the list can be longer than the upper
        /// bound.
        /// </summary>
        [SerializeField, Header("Collect Rates")]
        Vector2i _chestCountRange;

        /// <summary>
        /// Fraction of the previous level's target (targetPrice - _stepPrice) paid back as coins.
        /// </summary>
        [SerializeField, MinMax(0, 2)]
        Vector2 _percentCoinsRange;

        /// <summary>
        /// Weight for each crystal count: entry i is the chance of drawing i crystals, and the last
        /// entry takes whatever probability remains.
        /// </summary>
        [SerializeField]
        List<float> _crystalRates = new List<float>();

        /// <summary>
        /// Once the wallet holds at least this many crystals, the crystal object is swapped for
        /// junk.
        /// </summary>
        [SerializeField]
        int _maxCrystals = 50;

        [SerializeField, Header("Collect Objects")]
        DiscoveryObject _crystalModel;

        [SerializeField]
        DiscoveryObject _coinsModel;

        [SerializeField]
        List<DiscoveryObject> _junkModels = new List<DiscoveryObject>();

        [Serializable]
        class SpecificObject
        {
            public int Level;
            public DiscoveryObject Object;
        }

        /// <summary>
        /// Entries whose Level equals the current level are added to that level's list as they are,
        /// not wrapped in a new DiscoveryObject like the models.
        /// </summary>
        [SerializeField]
        List<SpecificObject> _specificObjects = new List<SpecificObject>();

        /// <summary>
        /// Number of objects at the front of the ConstructObjectLists result that are already
        /// opened; Collect drops that many before showing the rest, and Launch resets it to 0.
        /// </summary>
        public int opennedChest { get { return PlayerPrefData.instance.OpennedChest.val; } set { PlayerPrefData.instance.OpennedChest.val = value; } }

        #endregion

        #region Brain

        private void Start()
        {
            // Called by name after three seconds, so renaming CheckForNotif breaks this call
            // without a compile error.
            Invoke("CheckForNotif", 3);
        }

        /// <summary>
        /// Reschedules the return notification while a rocket is in flight; otherwise calls
        /// LocalNotif's clear.
        /// </summary>
        void CheckForNotif()
        {
            if (currentPhase == Phase.Waiting)
            {
                AddNotif();
            }
            else
            {
                LocalNotif.I.clear();
            }
        }

        public bool ready { get { return _ready; } }

        #endregion

        #region Timer

        [SerializeField, Header("Bubbles")]
        UiBubble _leftBubble;
        [SerializeField]
        UiBubble _rightBubble;
        [SerializeField]
        RectTransform _outsideBubbleBox;
        [SerializeField]
        RectTransform _rocketBubbleBox;

        /// <summary>
        /// Saved as the local DateTime.Now at launch; RefreshTimer and AddNotif both measure the
        /// travel time from it.
        /// </summary>
        private DateTime launchTime { get { return PlayerPrefData.instance.LaunchTime.val; } set { PlayerPrefData.instance.LaunchTime.val = value; } }

        [SerializeField, Header("Sounds")]
        RefAudioClip _rocketLaunchSound;
        [SerializeField]
        RefAudioClip _rocketReturnSound;
        [SerializeField]
        RefAudioClip _amstrongSound;

        #endregion

        #region Init

        /// <summary>
        /// Rebuilds every view element from the saved phase, then runs the rocket setup for that
        /// phase. InitBubblesAnim must run before any Swap that uses _bubblesAnim. The Collect
        /// branch can reset to Donation and call Init again.
        /// </summary>
        public void Init()
        {
            MusicManager.instance.StartDiscoveryMusic(0);
            InitBubbles();
            InitBubblesAnim();
            // Can move Donation to Launch if the saved donation already reaches the target, and
            // schedules SwapToLaunch.
            RefreshProgress();
            RefreshRocketDamage();
            RefreshCoinImage();
            InitBubblePosition();
            RefreshTreasure();
            // If the travel time elapsed while the screen was closed, this switches Waiting to
            // Collect; the dialog and button refreshes after it and the phase switch below then
            // follow the new phase.
            RefreshTimer();
            RefreshDialog();
            RefreshButton();

            switch (currentPhase)
            {
                case Phase.Donation:
                    InitDonation();
                    break;
                case Phase.Launch:
                    InitLaunch();
                    break;
                case Phase.Waiting:
                    InitWaiting();
                    break;
                case Phase.Collect:
                    InitCollect();
                    break;
                default:
                    break;
            }

            _littleDonationText.count = _littleDonationAmount;
            _bigDonationText.count = _bigDonationAmount;
        }

        /// <summary>
        /// Runs every frame even while the panel is hidden, so the Waiting countdown and the switch
        /// to Collect keep going.
        /// </summary>
        private void Update()
        {
            RefreshBubblesAnimation();
            RefreshTimer();
        }

        void InitDonation()
        {
            _rocket.Init(true);
        }

        void InitLaunch()
        {
            _rocket.Init(true);
        }

        /// <summary>
        /// The rocket starts at the top of the screen because it is still in flight.
        /// </summary>
        void InitWaiting()
        {
            _rocket.Init(false);
        }

        /// <summary>
        /// When every object of the current list has been opened, the collect step is over: the
        /// phase returns to Donation and Init runs again. That second pass sees Donation (or
        /// Launch, if RefreshProgress moves it on), so it does not come back here.
        /// </summary>
        void InitCollect()
        {
            var objects = ConstructObjectLists();
            int openedCount = PlayerPrefData.instance.OpennedChest.val;

            if (objects.Count == openedCount)
            {
                currentPhase = Phase.Donation;
                Init();
            }
            else
            {
                _rocket.Init(true);
            }
        }

        #endregion

        #region Swap

        /// <summary>
        /// Runs after collecting; the rocket is not reinitialised because SwapToCollect has already
        /// landed it.
        /// </summary>
        void SwapToDonation()
        {
            RefreshButton();
            RefreshCoinImage();
            RefreshDialog();
            RefreshProgress();
            RefreshTreasure();
        }

        /// <summary>
        /// Invoked by name from RefreshProgress 0.3 s after the target is reached.
        /// </summary>
        void SwapToLaunch()
        {
            SoundEventManager.I.PlayLocked(_amstrongSound, 0.3f, null);
            _bubblesAnim.PlayOutsideToRocket();
            RefreshDialog();
            RefreshButton();
            RefreshProgress();
            RefreshBubblePosition();
        }

        /// <summary>
        /// The launch animation starts last, after the dialogs already show the timer.
        /// </summary>
        void SwapToWaiting()
        {
            RefreshDialog();
            RefreshButton();
            RefreshTimer();

            _rocket.StartLaunchAnim();
        }

        /// <summary>
        /// StopAnims runs before Init(true) so that a running return tween cannot keep moving the
        /// rocket after it is placed on the ground.
        /// </summary>
        void SwapToCollect()
        {
            SoundEventManager.I.PlayLocked(_amstrongSound, 0f, null);

            _bubblesAnim.PlayRocketToOutside();
            _rocket.StopAnims();
            _rocket.Init(true);
            RefreshDialog();
            RefreshButton();

            RefreshBubblePosition();
            RefreshTreasure();
        }

        #endregion

        #region Refresh

        /// <summary>
        /// Donation shows the amount dialog, Donation and Launch show the progress bar, and Waiting
        /// shows only the timer; Collect shows none of them.
        /// </summary>
        void RefreshDialog()
        {
            _donationLeftDialog.SetActive(currentPhase == Phase.Donation);
            _progressDialog.SetActive(currentPhase == Phase.Donation || currentPhase == Phase.Launch);
            _timerDialog.SetActive(currentPhase == Phase.Waiting);
        }

        /// <summary>
        /// The button is hidden while Waiting. In the other phases its label, click action and
        /// material follow the phase. Listeners are removed first so repeated refreshes never stack
        /// actions, and the lambda calls the action chosen at refresh time.
        /// </summary>
        void RefreshButton()
        {
            if (currentPhase == Phase.Waiting)
            {
                _button.gameObject.SetActive(false);
                _buttonImage.material = _defaultMaterial;
            }
            else
            {
                _button.gameObject.SetActive(true);

                var text = string.Empty;
                // An empty action keeps the listener callable for a phase that has no case.
                var buttonAction = new System.Action(() => { });

                switch (currentPhase)
                {
                    case Phase.Donation:
                        text = _donateString.str;
                        buttonAction = OpenDonationPopup;
                        _buttonImage.material = _defaultMaterial;
                        break;
                    case Phase.Launch:
                        text = _launchString.str;
                        buttonAction = Launch;
                        _buttonImage.material = _chingMaterial;
                        break;
                    case Phase.Collect:
                        text = _collectString.str;
                        buttonAction = Collect;
                        _buttonImage.material = _chingMaterial;
                        break;
                    default:
                        break;
                }

                _buttonText.text = text.ToUpper();

                _button.onClick.RemoveAllListeners();
                _button.onClick.AddListener(() => { buttonAction(); });
            }
        }

        [SerializeField]
        private float _rocketReturnDelaySound = 0.5f;

        /// <summary>
        /// Example: a donation of 150 against a target of 200 gives a ratio of 0.75, shown as 75%
        /// and on the slider. When the ratio reaches 1 during Donation, the phase becomes Launch at
        /// once and the popup closes. SwapToLaunch follows after 0.3 s, the same time passed to
        /// UiAnimatedFor.
        /// </summary>
        void RefreshProgress()
        {
            var ratio = (float)currentDonation / targetPrice;
            SetProgressTexts(ratio);
            _progressSlider.value = ratio;

            // Walks from the highest threshold down and stops at the first one reached; if none is
            // reached, the sprite is left unchanged.
            for (var i = _coinProgress.Count - 1; i >= 0; i--)
            {
                if (ratio >= _coinProgress[i].Ratio)
                {
                    _coinProgressImage.sprite = _coinProgress[i].Sprite;
                    break;
                }
            }

            if (ratio >= 1 && currentPhase == Phase.Donation)
            {
                currentPhase = Phase.Launch;
                if (_donationPopup.gameObject.activeInHierarchy)
                {
                    _donationPopup.gameObject.SetActive(false);
                }
                Invoke("SwapToLaunch", 0.3f);
                MenuManager.instance.UiAnimatedFor(0.3f);
                _coinProgressImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only the Launch phase shows the damage effect on init; RefreshTimer also turns it on
        /// when the return starts.
        /// </summary>
        void RefreshRocketDamage()
        {
            _rocketDetroyedEffect.gameObject.SetActive(currentPhase == Phase.Launch);
        }

        void RefreshCoinImage()
        {
            _coinProgressImage.gameObject.SetActive(currentPhase == Phase.Donation);
        }

        void InitBubblesAnim()
        {
            _bubblesAnim = new BubblesAnimation(_leftBubble.gameObject, _outsideBubbleBox.gameObject, _rocketBubbleBox.gameObject);
        }

        BubblesAnimation _bubblesAnim;

        /// <summary>
        /// Skipped while the discovery panel is hidden or before InitBubblesAnim has created the
        /// animation.
        /// </summary>
        void RefreshBubblesAnimation()
        {
            if (!IsInScreen || _bubblesAnim == null)
            {
                return;
            }

            _bubblesAnim.Update();
        }

        bool IsInScreen { get { return _discoveryPan.gameObject.activeInHierarchy; } }

        void RefreshBubblePosition()
        {
        }

        /// <summary>
        /// During Launch and Waiting the left bubble sits in the rocket box, otherwise in the
        /// outside box; passing false keeps its local layout relative to the new parent.
        /// </summary>
        void InitBubblePosition()
        {
            if (currentPhase == Phase.Launch || currentPhase == Phase.Waiting)
            {
                _leftBubble.transform.SetParent(_rocketBubbleBox, false);
            }
            else
            {
                _leftBubble.transform.SetParent(_outsideBubbleBox, false);
            }
        }

        void RefreshTreasure()
        {
            _treasure.SetActive(currentPhase == Phase.Collect);
        }

        /// <summary>
        /// Rounds up, so a ratio of 0.741 shows 75%, any nonzero ratio shows at least 1%, and an
        /// overshoot shows more than 100%.
        /// </summary>
        void SetProgressTexts(float ratio)
        {
            var text = Mathf.CeilToInt(ratio * 100) + "%";
            for (int i = 0; i < _progressTexts.Count; i++)
            {
                _progressTexts[i].text = text;
            }
        }

        [SerializeField, Header("Translations")]
        TranslatedString _donateString;
        [SerializeField]
        TranslatedString _launchString;
        [SerializeField]
        TranslatedString _collectString;

        /// <summary>
        /// Outside Waiting this only sets the shared label to the phase action and marks ready. In
        /// Waiting it computes the seconds left from launchTime. Example: with 10 s of travel and
        /// 3.2 s elapsed, 6.8 s remain and the label shows the formatted countdown.
        /// </summary>
        void RefreshTimer()
        {
            switch (currentPhase)
            {
                case Phase.Donation:
                    _timerString = _donateString.str.ToUpper();
                    _ready = true;
                    break;
                case Phase.Launch:
                    _timerString = _launchString.str.ToUpper();
                    _ready = true;
                    break;
                case Phase.Collect:
                    _timerString = _collectString.str.ToUpper();
                    _ready = true;
                    break;
                default:
                    _timerDialog.SetActive(true);

                    var diff = DateTime.Now.Subtract(launchTime);
                    var diffInSec = _rocketTravelTimeInSecs - (float)diff.TotalSeconds;
                    // Once time runs out, the phase is saved as Collect even while the panel is
                    // closed, so the next Init takes the Collect branch.
                    _ready = diffInSec < 0;

                    if (_ready)
                    {
                        currentPhase = Phase.Collect;
                    }
                    else
                    {
                        _timerString = EB_Utils.FormatTimeHHMMSS(diffInSec);
                    }

                    // Everything below touches the rocket and the timer text, so it runs only
                    // while the panel is visible.
                    if (!_discoveryPan.gameObject.activeInHierarchy)
                    {
                        return;
                    }

                    if (diffInSec <= 0)
                    {
                        currentPhase = Phase.Collect;
                        if (_discoveryPan.gameObject.activeInHierarchy)
                        {
                            SwapToCollect();
                        }
                    }
                    else
                    {
                        // Starts the return when the time left drops within its duration, offset
                        // by returnDuration - diffInSec. Example: a 4 s return with 1.5 s left
                        // begins 2.5 s in, so a panel opened late shows the rocket partway down.
                        // isAnimated keeps the return from restarting every frame.
                        if (!_rocket.isAnimated && diffInSec <= _rocket.returnDuration)
                        {
                            _rocketDetroyedEffect.gameObject.SetActive(true);
                            _rocket.StartReturnAnim(_rocket.returnDuration - diffInSec);
                            SoundEventManager.I.Play(_rocketReturnSound, _rocketReturnDelaySound);
                        }

                        _timerText.text = _timerString;
                    }
                    break;
            }
        }

        /// <summary>
        /// Both bubbles use the same fixed skin index and the matching UI material from
        /// SkinLibrary.
        /// </summary>
        void InitBubbles()
        {
            var skin = 2;

            _leftBubble.Init(EBubbleType.Blast, ESkinName.Astronot, skin);
            _rightBubble.Init(EBubbleType.Blast, ESkinName.Adventurer, skin);

            var material = SkinLibrary.instance.GetUiMaterial(skin);
            _leftBubble.SetMaterial(material, false);
            _rightBubble.SetMaterial(material, false);

            _leftBubble.StartAnims();
            _rightBubble.StartAnims();
        }

        /// <summary>
        /// Hiding the panel, the back sound and the interstitial request all run in the onMid
        /// callback handed to the BlackDissolve transition, not at once.
        /// </summary>
        public void OnBack()
        {
            Action onMid = () =>
            {
                _discoveryPan.gameObject.SetActive(false);

                MenuManager.instance.PlayBackSound();

                PluginUtils.shared.ShowPub(InterstitialManager.StatPlacement.DISCO);
            };
            BlackDissolve.instance.DoTransition(onMid);
        }

        #endregion

        #region Panel

        [SerializeField, Header("Pan")]
        Pan _discoveryPan;

        [SerializeField]
        Pan _donationPopup;

        /// <summary>
        /// The tracking label pads level to three digits, so level 7 becomes
        /// Discovery/Donation/007.
        /// </summary>
        void OpenDonationPopup()
        {
            _donationPopup.gameObject.SetActive(true);
            RefreshDonationButtons();

            HandleTracking.instance.Custom("Discovery/Donation/" + level.ToString("000"));
        }

        void RefreshDonationButtons()
        {
            RefreshDonationButton(_littleDonationAmount, _littleDonationBackground, _littleDonationButton);
            RefreshDonationButton(_bigDonationAmount, _bigDonationBackground, _bigDonationButton);
            RefreshDonationButton(1, _maxDonationBackground, _maxDonationButton);
        }

        /// <summary>
        /// A button is enabled only when the wallet holds at least its amount; the max button is
        /// checked against 1, so it is enabled whenever any coin is held.
        /// </summary>
        void RefreshDonationButton(int amount, Image background, AdvancedButton button)
        {
            var currentCoins = Wallet.instance.coins;
            var isDonatable = amount <= currentCoins;
            background.sprite = isDonatable ? _donationEnableSprite : _donationDisableSprite;
            button.interactable = isDonatable;
        }

        #region Launch

        /// <summary>
        /// Advances level first, so targetPrice and the chest seed from here on use the new level.
        /// Donation and the opened count are reset, and launchTime is saved before AddNotif because
        /// the notification date is computed from it.
        /// </summary>
        void Launch()
        {
            level++;
            opennedChest = 0;
            currentPhase = Phase.Waiting;
            launchTime = DateTime.Now;
            currentDonation = 0;
            AddNotif();

            SoundEventManager.I.Play(_rocketLaunchSound, 0f);
            SwapToWaiting();

            HandleTracking.instance.Custom("Discovery/Launch/" + level.ToString("000"));
        }

        void OnQuit()
        {
            _rocket.StopAnims();
        }

        #endregion

        #region Donation

        /// <summary>
        /// Fixed gifts are added in full, even past the target. The max gift is clamped to
        /// missingCoins: with 500 coins held and 120 missing, 120 are donated. Coins leave the
        /// wallet through a negative EarnCoins, and RefreshProgress may then move the phase to
        /// Launch.
        /// </summary>
        void Donate(int amount, bool fixedAmout)
        {
            if (Wallet.instance.coins >= amount)
            {
                var donationAmount = fixedAmout ? amount : Mathf.Min(amount, missingCoins);
                currentDonation += donationAmount;
                Wallet.instance.EarnCoins(-donationAmount, true);
                RefreshProgress();
                RefreshDonationButtons();
            }
            else
            {
                ToastManager.instance.DisplayOnNotEnoughCoins();
            }
        }

        public void OnLittleDonation()
        {
            HandleTracking.instance.Custom("Discovery/Donation/Little/" + level.ToString("000"));
            Donate(_littleDonationAmount, true);
        }

        public void OnBigDonation()
        {
            HandleTracking.instance.Custom("Discovery/Donation/Big/" + level.ToString("000"));
            Donate(_bigDonationAmount, true);
        }

        public void OnMaxDonation()
        {
            HandleTracking.instance.Custom("Discovery/Donation/Max/" + level.ToString("000"));
            // Passes the whole wallet, so the balance check in Donate always passes and the amount
            // is clamped to the missing coins.
            Donate(Wallet.instance.coins, false);
        }

        #endregion

        #region Collect

        [SerializeField]
        Pan _chestPan;

        /// <summary>
        /// Rebuilds the same seeded list, drops the first opennedChest entries that are already
        /// opened, and replaces skins the player already owns with junk before handing the list to
        /// the chest panel.
        /// </summary>
        void Collect()
        {
            var objects = ConstructObjectLists();
            // opennedChest must not exceed the list length, or RemoveRange throws.
            objects.RemoveRange(0, opennedChest);

            RemoveUnlockedSkin(objects);

            _chestPanel.Init(objects);

            _chestPan.gameObject.SetActive(true);

            HandleTracking.instance.Custom("Discovery/Collect/" + level.ToString("000"));
        }

        /// <summary>
        /// Replacement junk is picked with UnityEngine.Random rather than the seeded generator, so
        /// it can differ between calls; the length and order of the list stay the same.
        /// </summary>
        void RemoveUnlockedSkin(List<DiscoveryObject> objects)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i].IsSkin)
                {
                    ESkinName skin = objects[i].Skin;
                    if (SkinProgression.instance.IsUnlock(skin, 1))
                    {
                        int rand = UnityEngine.Random.Range(0, _junkModels.Count);
                        objects[i] = new DiscoveryObject(_junkModels[rand]);
                    }
                }
            }
        }

        /// <summary>
        /// Level 1 returns a copy of the fixed first chest. For other levels, a CRC32 of the level
        /// text followed by the device id seeds a new generator, so each call for the same level on
        /// the same device draws the same sequence. The seeded draws must keep this order to give
        /// the same result: crystal count, coin fraction, chest count, junk picks, then the
        /// shuffle.
        /// </summary>
        List<DiscoveryObject> ConstructObjectLists()
        {
            if (level == 1)
            {
                return new List<DiscoveryObject>(_firstChestContaining);
            }

            var id = Core.deviceUniqueIdentifier;
            var seed = (int)RalmeNia.Crc32.ComputeString(level.ToString() + id);

            _random = new RandomGenerator(seed);

            var objects = new List<DiscoveryObject>();

            FillSpecificObjects(objects);

            // Drawn whatever the wallet holds, so the list is rebuilt the same while its chests are
            // opened; at the cap the crystals give way to junk, as an unlocked skin does.
            int crystalsCount = GetCrystalCount();
            if (crystalsCount > 0)
            {
                var crystalsModel = new DiscoveryObject(_crystalModel);
                crystalsModel.CrystalPrice = crystalsCount;
                if (Wallet.instance.crystals >= _maxCrystals)
                {
                    crystalsModel = new DiscoveryObject(_junkModels[UnityEngine.Random.Range(0, _junkModels.Count)]);
                }

                objects.Add(crystalsModel);
            }

            // Coins come from the previous level's target. Example: base 100, step 50 and level 3
            // give targetPrice 250 and a base of 200; a 0.5 draw gives 100 coins, and fractions
            // round up.
            var coinCount = Mathf.CeilToInt(GetPercentCoins() * (targetPrice - _stepPrice));
            if (coinCount > 0)
            {
                var coinModel = new DiscoveryObject(_coinsModel);
                coinModel.CoinsPrice = coinCount;

                objects.Add(coinModel);
            }

            // The +1 makes the upper bound inclusive; if specific, crystal and coin objects
            // already reach the count, no junk is added.
            var randomCount = _random.Next(_chestCountRange.x, _chestCountRange.y + 1);
            for (var i = objects.Count; i < randomCount; i++)
            {
                var randomIndex = _random.Next(0, _junkModels.Count);
                objects.Add(new DiscoveryObject(_junkModels[randomIndex]));
            }

            ShuffleHelper.Shuffle(objects, _random);

            return objects;
        }

        void FillSpecificObjects(List<DiscoveryObject> objects)
        {
            for (int i = 0; i < _specificObjects.Count; i++)
            {
                if (_specificObjects[i].Level == level)
                {
                    objects.Add(_specificObjects[i].Object);
                }
            }
        }

        /// <summary>
        /// Cumulative walk over the weights; the returned index is the crystal count. With rates
        /// 0.5, 0.3 and 0.2, a draw of 0.6 passes 0.5, falls under 0.8 and returns 1; any draw of
        /// 0.8 or more returns the last index, 2.
        /// </summary>
        int GetCrystalCount()
        {
            var rand = (float)_random.NextDouble();
            var sum = 0f;

            for (int i = 0; i < _crystalRates.Count - 1; i++)
            {
                sum += _crystalRates[i];
                if (rand < sum)
                {
                    return i;
                }
            }

            return _crystalRates.Count - 1;
        }

        /// <summary>
        /// The range comes from _percentCoinsRange, which the inspector limits to 0 to 2.
        /// </summary>
        float GetPercentCoins()
        {
            return _random.NextFloat(_percentCoinsRange.x, _percentCoinsRange.y);
        }

        DiscoveryObject GetRandomObject(List<DiscoveryObject> list)
        {
            return list[_random.Next(0, list.Count)];
        }

        /// <summary>
        /// Returns to Donation and refreshes the views for it; the level was already raised at
        /// launch.
        /// </summary>
        public void EndCollect()
        {
            currentPhase = Phase.Donation;
            SwapToDonation();
        }

        #endregion

        #endregion

        #region Notif

        [SerializeField]
        TranslatedString _notifString;

        /// <summary>
        /// Runs only when notifications are enabled in settings. Pending notifications are cleared
        /// first and one is scheduled at launchTime plus the travel time, so calling this again on
        /// startup replaces the notification rather than adding a second.
        /// </summary>
        void AddNotif()
        {
            if (SettingsPanel.instance.notifActive)
            {
                LocalNotif.I.clear();
                var date = launchTime.AddSeconds(_rocketTravelTimeInSecs);
                var notif = new NotifParams(date, _notifString.str, "RocketNotif");
                LocalNotif.I.addNotif(notif);
            }
        }

        #endregion
    }
}
