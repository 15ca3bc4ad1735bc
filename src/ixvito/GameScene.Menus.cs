/*
 * The menus of the scene: the root canvas and its UI, MenuManager, the home screen, the game mode,
 * pack and level selectors, the settings, the toasts, the prompts after games, the special events
 * and their popup. Buttons carry readable names for the host's click command.
 */
using System.Collections.Generic;
using CustomAnim;
using CustomTools;
using MyCollection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ixvito
{
    public static partial class GameScene
    {
        /// <summary>
        /// Shared by reference with the mini-games mode button built in BuildMenus, so a listener
        /// added later in WireMenus still reaches that button; if no MiniGameSelector exists then,
        /// a valid mini-games selection invokes nothing.
        /// </summary>
        static UnityEvent _menuMiniGames = new UnityEvent();

        /// <summary>
        /// Builds the whole menu hierarchy under one overlay canvas, wiring panels to each other
        /// through UnityEvents and BackButton listeners. Objects created later under the same
        /// parent come later in sibling order and so draw over earlier ones. The black dissolve is
        /// created last under the canvas for that reason.
        /// </summary>
        static partial void BuildMenus()
        {
            Canvas canvas = Add<Canvas>("Canvas", null);
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            CanvasScaler scaler = canvas.gameObject.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            // A portrait reference of 1080 by 1920; with ScaleWithScreenSize every child rect is
            // scaled from this size to the real screen.
            scaler.referenceResolution = new Vector2(1080f, 1920f);
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            UI ui = canvas.gameObject.AddComponent<UI>();
            // Must be set before the first MenuButton call, because MenuButton reads the UI
            // component from _canvas for every button it makes.
            _canvas = canvas.transform;

            GameObject cloud = MenuUi("CloudBackground", _canvas);
            cloud.AddComponent<Image>();
            MenuManager menu = Add<MenuManager>("MenuManager", null);
            Set(menu, "_canvas", canvas);
            Set(menu, "_ui", ui);
            Set(menu, "_cloudBackground", cloud);
            // Each sound field gets its own RefAudioClip instance, so the six fields never share
            // one object.
            foreach (string sound in new[] { "_backSound", "_backPopupSound", "_showPopupSound", "_nextPageSound", "_clickSound", "_lockedSound" })
            {
                Set(menu, sound, new RefAudioClip());
            }
            Set(menu, "_toDisable", new List<GameObject>());

            // Home screen.
            GameObject home = MenuUi("HomePanel", _canvas);
            Pan homePan = home.AddComponent<Pan>();
            HomePanel homePanel = home.AddComponent<HomePanel>();
            BackButton homeBack = home.AddComponent<BackButton>();
            // The home screen stays visible on back; going back from home quits the application
            // instead.
            homeBack.hideOnBack = false;
            homeBack.onBack.AddListener(menu.QuitApplication);
            HomeTitle title = MenuText("HomeTitle", home.transform, "Bubbles").gameObject.AddComponent<HomeTitle>();
            Set(title, "_anim", title.gameObject.AddComponent<AnimComponent3D>());
            Set(homePanel, "_lever", MenuUi("HomeLever", home.transform).AddComponent<HomeLever>());
            Set(homePanel, "_arrow", MenuUi("HomeArrow", home.transform).AddComponent<HomeArrow>());
            GlobalModeUi modeUi = MenuUi("GlobalModeUi", home.transform).AddComponent<GlobalModeUi>();
            Set(modeUi, "_textMode", MenuText("ModeText", modeUi.transform, "Classic"));
            Set(homePanel, "_modeUi", modeUi);
            Set(homePanel, "_homeTitle", title);
            Set(homePanel, "_home", homePan);
            MenuUi("Logo", home.transform).AddComponent<Image>().gameObject.AddComponent<AppConfigCheat>();
            MenuButton("PlayButton", home.transform, homePanel.OnPlay, "play");
            MenuButton("SettingsButton", home.transform, homePanel.OnSettings, "settings");

            // Created inactive, so the popup shows only when something activates it; its three
            // texts start empty and are filled from the translated templates below.
            GameObject halloween = MenuUi("HalloweenPopup", _canvas, false);
            HalloweenEventPopup popup = halloween.AddComponent<HalloweenEventPopup>();
            Set(popup, "_pan", halloween.AddComponent<Pan>());
            Set(popup, "_miniGame", MenuText("HalloweenMiniGame", halloween.transform, ""));
            Set(popup, "_skins", MenuText("HalloweenSkins", halloween.transform, ""));
            Set(popup, "_levels", MenuText("HalloweenLevels", halloween.transform, ""));
            Set(popup, "_miniGameTemplate", new TranslatedString("halloween_mini_game"));
            Set(popup, "_skinTemplate", new TranslatedString("halloween_skins"));
            Set(popup, "_levelTemplate", new TranslatedString("halloween_levels"));
            MenuButton("HalloweenContinueButton", halloween.transform, popup.After, "continue");
            Set(homePanel, "_halloweenPopup", popup);

            // Game mode selection, then the pack selector on top of the level selector.
            GameObject modes = MenuUi("GameModePanel", _canvas, false);
            Pan modesPan = modes.AddComponent<Pan>();
            GameModeSelector selector = modes.AddComponent<GameModeSelector>();
            // Going back from the mode panel reactivates the home screen.
            modes.AddComponent<BackButton>().onBack.AddListener(() => home.SetActive(true));
            modesPan.onShow.AddListener(selector.Init);
            // The home panel receives this event as _onClassic; invoking it activates the mode
            // panel.
            UnityEvent onClassic = new UnityEvent();
            onClassic.AddListener(() => modes.SetActive(true));
            Set(homePanel, "_onClassic", onClassic);
            Set(selector, "_pan", modes);
            // One event per outcome of each mode button. The challenge event gets its listeners
            // only further down, once the classic panel exists to be shown.
            UnityEvent challenge = new UnityEvent();
            UnityEvent arcade = new UnityEvent();
            UnityEvent arcadeLocked = new UnityEvent();
            UnityEvent miniGamesLocked = new UnityEvent();
            arcade.AddListener(() => ((MainManager)MainManager.instance).StartGameFromZero());
            arcadeLocked.AddListener(() => ToastManager.instance.DisplayOnLockedArcade());
            miniGamesLocked.AddListener(() => ToastManager.instance.DisplayMinGameModeLocked());
            // The list order, challenge, arcade and then mini games, is the order the selector
            // receives the buttons. Each button's valid event and locked event are the ones made
            // just above, and the challenge button gets an empty locked event.
            Set(selector, "_gameModeButtons", new List<UIGameMode>
            {
                MenuMode<UIGameModeChallenge>("ChallengeButton", modesPan, EGameMode.Challenge, challenge, new UnityEvent()),
                MenuMode<UIGameModeArcade>("ArcadeButton", modesPan, EGameMode.Arcade, arcade, arcadeLocked),
                MenuMode<UIGameModeMiniGame>("MiniGamesButton", modesPan, EGameMode.MiniGame, _menuMiniGames, miniGamesLocked),
            });
            // Looks up the arcade entry built in the list above and gives it a pack count of 1.
            Set(Get<UIGameModeArcade>(), "_packCount", 1);

            // An inactive holder for the pack and level templates, so the models themselves never
            // show; only the pooled copies are used as visible buttons.
            GameObject prefabs = Make("MenuPrefabs", null, false);
            GameObject classic = MenuUi("ClassicPanel", _canvas, false);
            Pan classicPan = classic.AddComponent<Pan>();
            LevelSelector levels = classic.AddComponent<LevelSelector>();
            classicPan.onShow.AddListener(levels.Refresh);
            // Levels are laid out four per row in the grid built below.
            Set(levels, "_columns", 4);
            Set(levels, "_pan", classic);
            Set(levels, "_title", MenuUi("LevelTitle", classic.transform).AddComponent<CustomText>());
            Set(levels, "_model", MenuItem<UiLevel>("UiLevel", "LevelButton", prefabs.transform));
            // The level grid is made before the pack panel, so the pack panel comes later under
            // the classic panel and draws over the levels.
            MenuGrid(levels, "LevelGrid", classic.transform, 0.2f);

            // As a child of the classic panel, the pack panel can be visible only while the
            // classic panel is active.
            GameObject packs = MenuUi("PackPanel", classic.transform);
            Pan packsPan = packs.AddComponent<Pan>();
            PackSelector packSelector = packs.AddComponent<PackSelector>();
            packsPan.onShow.AddListener(packSelector.Init);
            Set(packSelector, "_pan", packs);
            Set(packSelector, "_levelSelector", levels);
            Set(packSelector, "_packTemplate", new TranslatedString("pack"));
            Set(packSelector, "_onShowUpSound", new RefAudioClip());
            Set(packSelector, "_hideSound", new RefAudioClip());
            Set(packSelector, "_model", MenuItem<UiPack>("UiPack", "PackButton", prefabs.transform));
            Set(levels, "_packSelector", packSelector);
            MenuGrid(packSelector, "PackGrid", packs.transform, 0.25f);
            // Listeners run in the order added, so the loader switches to the classic packs before
            // the classic panel is activated.
            challenge.AddListener(() => Loader.instance.SetToClassicPacks());
            challenge.AddListener(() => classic.SetActive(true));
            BackButton packsBack = packs.AddComponent<BackButton>();
            packsBack.hideOnBack = false;
            // Hiding the classic panel also hides the pack panel inside it; the mode panel is
            // shown in their place.
            packsBack.onBack.AddListener(() =>
            {
                classic.SetActive(false);
                modes.SetActive(true);
            });
            BackButton levelsBack = classic.AddComponent<BackButton>();
            levelsBack.hideOnBack = false;
            // Back from the level list shows the pack panel again over the levels, leaving the
            // classic panel active.
            levelsBack.onBack.AddListener(() => packs.SetActive(true));

            // Settings.
            SettingsPanel settings = Add<SettingsPanel>("Settings", _canvas);
            // The settings root stays active while this panel starts hidden. The same Pan is given
            // both to the settings object and to the home panel, so either one can show or hide
            // it.
            GameObject settingsPan = MenuUi("SettingsPanel", settings.transform, false);
            Set(settings, "_settingsFromHome", settingsPan.AddComponent<Pan>());
            Set(homePanel, "_settings", settingsPan.GetComponent<Pan>());
            BackButton settingsBack = settingsPan.AddComponent<BackButton>();
            settingsBack.hideOnBack = false;
            settingsBack.onBack.AddListener(settings.BackToHome);
            MenuToggle<SoundButton>("SoundButton", settingsPan.transform);
            MenuToggle<MusicButton>("MusicButton", settingsPan.transform);
            MenuToggle<NotifButton>("NotifButton", settingsPan.transform);
            MenuButton("RemoveCloudButton", settingsPan.transform, settings.RemoveCloud, "remove_cloud");
            MenuButton("UnlockAllButton", settingsPan.transform, settings.UnlockAll, "unlock_all");
            MenuButton("RestoreButton", settingsPan.transform, () => HandleTracking.instance.Settings_RestorePurchase(), "restore");
            MenuButton("SettingsBackButton", settingsPan.transform, settings.BackToHome, "back");
            MenuUi("CheatButton", settingsPan.transform).AddComponent<Image>().gameObject.AddComponent<CheatButton>();
            GameCenterPanel center = MenuUi("GameCenter", settingsPan.transform).AddComponent<GameCenterPanel>();
            Set(center, "_gameCenterIcon", center.gameObject.AddComponent<Image>());
            // The connect button has two listeners: the panel's own connection handler runs first,
            // then the tracking call added on the next line.
            AdvancedButton connect = MenuButton("ConnectButton", center.transform, center.OnConnection, "connect");
            connect.onClick.AddListener(() => HandleTracking.instance.Settings_GameServices());
            Set(center, "_connectionButton", connect);
            Set(center, "_disconnectionButton", MenuButton("DisconnectButton", center.transform, center.OnDeconnection, "disconnect"));
            // The leaderboard and achievement buttons get no click handler here; only their labels
            // and the panel's references are set.
            Set(center, "_leaderboardButton", MenuButton("LeaderboardButton", center.transform, null, "leaderboards"));
            Set(center, "_achievementButton", MenuButton("AchievementButton", center.transform, null, "achievements"));

            // Toasts.
            ToastManager toasts = Add<ToastManager>("Toasts", _canvas);
            // Each pair is a ToastManager field name and the translation key stored in it. For
            // example, _lockedPack receives a TranslatedString for "locked_pack".
            foreach (string[] t in new[]
            {
                new[] { "_lockedLevel", "locked_level" }, new[] { "_lockedPack", "locked_pack" },
                new[] { "_lockedMiniGame", "locked_mini_game" }, new[] { "_notEnoughCoins", "not_enough_coins" },
                new[] { "_notEnoughCrystals", "not_enough_crystals" }, new[] { "_lockedChallengeSkin", "locked_challenge_skin" },
                new[] { "_lockedMiniGameSkin", "locked_mini_game_skin" }, new[] { "_lockedDiscoverySkin", "locked_discovery_skin" },
                new[] { "_arcadeLocked", "arcade_locked" }, new[] { "_miniGameModeLocked", "mini_game_mode_locked" },
                new[] { "_restorePurchase", "restore_purchase" },
            })
            {
                Set(toasts, t[0], new TranslatedString(t[1]));
            }
            GameObject toast = MenuUi("ToastPanel", toasts.transform, false);
            Set(toasts, "_pan", toast.AddComponent<Pan>());
            // A label-less full-size button; a click anywhere on it hides the toast.
            GameObject filter = MenuButton("ToastFilter", toast.transform, toasts.Hide, null).gameObject;
            Set(toasts, "_filter", filter);
            ArriveAnim arrive = MenuArrive("ToastBubble", toast.transform);
            // The bubble is set to arrive from above, moving along the linear curve that
            // MenuArrive sets.
            Set(arrive, "_fromDirection", Vector2.up);
            Set(toasts, "_bubbleArrive", arrive);
            Set(toasts, "_bubble", ShopBubble("ToastUiBubble", arrive.transform));
            Set(toasts, "_mechaPart", MenuUi("MechaPart", arrive.transform).AddComponent<Image>());
            Set(toasts, "_popupText", MenuText("ToastText", arrive.transform, ""));

            // Prompts after games.
            AskManager asks = Add<AskManager>("Asks", _canvas);
            Ask4RateManager rate = Add<Ask4RateManager>("Ask4Rate", asks.transform);
            GameObject ratePan = MenuUi("RatePanel", rate.transform, false);
            // Rate gets time 3 and order 0, while share below gets time 5 and order 1, so the two
            // prompts carry different values for both fields.
            Set(rate, "_time", 3);
            Set(rate, "_order", 0);
            Set(rate, "_title", new TranslatedString("ask_rate_title"));
            Set(rate, "_askForRatePan", ratePan);
            Set(rate, "_titleText", MenuText("RateTitle", ratePan.transform, ""));
            MenuButton("RateYesButton", ratePan.transform, rate.OnYes, "yes");
            MenuButton("RateNoButton", ratePan.transform, rate.OnNo, "no");
            MenuButton("RateLaterButton", ratePan.transform, rate.OnLater, "later");
            // The feedback panel is a sibling of the rate panel under the same manager. It starts
            // hidden and is reached only through the _sendFeedback Pan.
            GameObject feedback = MenuUi("FeedbackPanel", rate.transform, false);
            Set(rate, "_sendFeedback", feedback.AddComponent<Pan>());
            MenuButton("FeedbackYesButton", feedback.transform, rate.SendFeedback_Yes, "yes");
            MenuButton("FeedbackNoButton", feedback.transform, rate.SendFeedback_No, "no");

            Ask4ShareManager share = Add<Ask4ShareManager>("Ask4Share", asks.transform);
            GameObject sharePan = MenuUi("SharePanel", share.transform, false);
            // Unlike the rate panel, the share panel has a Pan whose show event calls the
            // manager's OnDisplay.
            sharePan.AddComponent<Pan>().onShow.AddListener(share.OnDisplay);
            Set(share, "_time", 5);
            Set(share, "_order", 1);
            Set(share, "_title", new TranslatedString("ask_share_title"));
            Set(share, "_askForSharePan", sharePan);
            Set(share, "_titleText", MenuText("ShareTitle", sharePan.transform, ""));
            MenuButton("ShareYesButton", sharePan.transform, share.OnYes, "yes");
            MenuButton("ShareNoButton", sharePan.transform, share.OnNo, "no");
            MenuButton("ShareLaterButton", sharePan.transform, share.OnLater, "later");

            // Special events by date, and the black transition on top of everything.
            SpecialEventManager events = Add<SpecialEventManager>("SpecialEvents", null);
            // The Halloween window runs from day 20 of month 10 to day 5 of month 11, so it
            // crosses a month boundary. It is the only event in the array.
            SpecialEventManager.SpecialEvent halloweenEvent = new SpecialEventManager.SpecialEvent();
            Set(halloweenEvent, "_name", EEventName.Halloween);
            Set(halloweenEvent, "_startMonth", 10);
            Set(halloweenEvent, "_startDay", 20);
            Set(halloweenEvent, "_endMonth", 11);
            Set(halloweenEvent, "_endDay", 5);
            Set(events, "_events", new[] { halloweenEvent });

            // Created last under the canvas, so it draws over every earlier menu.
            GameObject black = MenuUi("BlackDissolve", _canvas);
            // Its raycastTarget is off and its alpha starts at 0, so it starts invisible and its
            // image takes no clicks.
            black.AddComponent<Image>().raycastTarget = false;
            black.AddComponent<CanvasGroup>().alpha = 0f;
            BlackDissolve dissolve = black.AddComponent<BlackDissolve>();
            Set(dissolve, "_fade", black.AddComponent<FadeAnim>());
            // Showing and hiding the dissolve both take 0.2.
            Set(dissolve, "_timeShowAnim", 0.2f);
            Set(dissolve, "_timeHideAnim", 0.2f);
        }

        /// <summary>
        /// Finds objects that BuildMenus made, such as the LevelSelector and the ClassicPanel Pan,
        /// so BuildMenus has to run first. A PlayerSelection is created only when none exists yet.
        /// </summary>
        static partial void WireMenus()
        {
            MiniGameSelector miniGames = Get<MiniGameSelector>();
            if (miniGames != null)
            {
                _menuMiniGames.AddListener(() => miniGames.gameObject.SetActive(true));
            }
            PlayerSelection selection = Get<PlayerSelection>();
            if (selection == null)
            {
                selection = Add<PlayerSelection>("PlayerSelection", null);
            }
            Set(selection, "_classicSelector", Get<LevelSelector>());
            Set(selection, "_topBanner", Get<Pan>("TopBannerPanel"));
            Set(selection, "_gameMode", Get<Pan>("ClassicPanel"));
            // The pack and level buttons are made ahead, each named by its place (PackButton is the
            // first, then PackButton2...), so that a click can name the one it means.
            MenuNamedPool(Get<UiPack>("UiPack"), "PackButton");
            MenuNamedPool(Get<UiLevel>("UiLevel"), "LevelButton");
        }

        /// <summary>
        /// Anchors at 0 and 1 with a zero size delta stretch the rect to fill its parent exactly,
        /// so every menu object starts as a full-size overlay of its parent.
        /// </summary>
        static GameObject MenuUi(string name, Transform parent, bool active = true)
        {
            RectTransform rect = Make(name, parent, active).AddComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            return rect.gameObject;
        }

        static Text MenuText(string name, Transform parent, string text)
        {
            Text label = MenuUi(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        // A button with its label, translated by the key given, and its handler.
        static AdvancedButton MenuButton(string name, Transform parent, UnityAction onClick, string key)
        {
            GameObject go = MenuUi(name, parent);
            go.AddComponent<Image>();
            AdvancedButton button = go.AddComponent<AdvancedButton>();
            // Every button points at the single UI component on the canvas, which is why _canvas
            // must already be assigned.
            button.ui = _canvas.GetComponent<UI>();
            // A null handler leaves the button with no click listener, so its behaviour comes only
            // from components added afterwards.
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            // With a null key no label child is made. Otherwise a child named "Label" starts empty
            // and gets a TextTranslation holding the key.
            if (key != null)
            {
                MenuText("Label", go.transform, "").gameObject.AddComponent<TextTranslation>().key = key;
            }
            return button;
        }

        /// <summary>
        /// Builds a mode button with no handler or label of its own; the added UIGameMode component
        /// receives both events and the button. Its title shows the enum name, so EGameMode.Arcade
        /// is shown as "Arcade".
        /// </summary>
        static T MenuMode<T>(string name, Pan modes, EGameMode mode, UnityEvent onValid, UnityEvent onLocked) where T : UIGameMode
        {
            AdvancedButton button = MenuButton(name, modes.transform, null, null);
            T entry = button.gameObject.AddComponent<T>();
            Set(entry, "_mode", mode);
            Set(entry, "_onValidSelection", onValid);
            Set(entry, "_onLockedSelection", onLocked);
            Set(entry, "_titleText", MenuText("Title", button.transform, mode.ToString()));
            Set(entry, "_banner", MenuUi("Banner", button.transform).AddComponent<Image>());
            Set(entry, "_buttonBackground", button.GetComponent<Image>());
            Set(entry, "_button", button);
            Set(entry, "_gameModePan", modes);
            return entry;
        }

        /// <summary>
        /// Builds a pool template: a root holding the item component, one child button named
        /// buttonName, a title, and locked and unlocked panels. The button's Image doubles as the
        /// item background.
        /// </summary>
        static T MenuItem<T>(string name, string buttonName, Transform parent) where T : MemoryManagement.UnityPoolObject
        {
            GameObject go = MenuUi(name, parent);
            T item = go.AddComponent<T>();
            AdvancedButton button = MenuButton(buttonName, go.transform, null, null);
            Set(item, "_button", button);
            Set(item, "_title", MenuText("Title", go.transform, ""));
            Set(item, "_lockedPanel", MenuUi("Locked", go.transform));
            Set(item, "_unlockedPanel", MenuUi("Unlocked", go.transform));
            Set(item, "_backgroundImage", button.GetComponent<Image>());
            // Only pack items get the valid icon; level items are built without it.
            if (item is UiPack)
            {
                Set(item, "_validIcon", MenuUi("ValidIcon", go.transform).AddComponent<Image>());
            }
            return item;
        }

        /// <summary>
        /// Registers a pool for the model, then names the ten items. Each item's first
        /// AdvancedButton, searched with inactive children included, is renamed by its index.
        /// </summary>
        static void MenuNamedPool(MemoryManagement.UnityPoolObject model, string buttonName)
        {
            MemoryManagement.UnityPool pool = Get<MemoryManagement.UnityPoolTable>().AddPool(model, 10, 10, true, true, true, null, true);
            List<MemoryManagement.UnityPoolObject> items = new List<MemoryManagement.UnityPoolObject>();
            // For "PackButton", index 0 keeps "PackButton", index 1 becomes "PackButton2", and
            // index 9 becomes "PackButton10".
            for (int i = 0; i < 10; i++)
            {
                items.Add(pool.GetFreeResource());
                items[i].GetComponentsInChildren<AdvancedButton>(true)[0].name = i == 0 ? buttonName : buttonName + (i + 1);
            }
            // All ten items are taken before any is released, so each request is made while the
            // earlier items are still out. They then go back to the pool with their new names.
            foreach (MemoryManagement.UnityPoolObject item in items)
            {
                item.Release();
            }
        }

        static void MenuGrid(Component owner, string name, Transform parent, float sizeRatio)
        {
            GameObject grid = MenuUi(name, parent);
            ScrollRect scroll = grid.AddComponent<ScrollRect>();
            GridSizer sizer = grid.AddComponent<GridSizer>();
            // The sizer holds the ratio it is given, 0.25 for packs and 0.2 for levels, and the
            // empty "Content" child it is given.
            Set(sizer, "_enable", true);
            Set(sizer, "_sizeRatio", sizeRatio);
            Set(sizer, "_content", MenuUi("Content", grid.transform).GetComponent<RectTransform>());
            // A PackSelector stores the sizer in _gridSizer and a LevelSelector in _grid, so one
            // helper serves both owners; any other owner type would also get _grid.
            Set(owner, owner is PackSelector ? "_gridSizer" : "_grid", sizer);
            Set(owner, "_scroll", scroll);
        }

        /// <summary>
        /// Every toggle gets the button's own Image, two freshly created sprites for the enabled
        /// and disabled states, and "Settings" as its track name source.
        /// </summary>
        static void MenuToggle<T>(string name, Transform parent) where T : MonoBehaviour
        {
            AdvancedButton button = MenuButton(name, parent, null, null);
            T toggle = button.gameObject.AddComponent<T>();
            Set(toggle, "_image", button.GetComponent<Image>());
            Set(toggle, "_button", button);
            Set(toggle, "_enableSprite", new Sprite());
            Set(toggle, "_disableSprite", new Sprite());
            Set(toggle, "_trackNameSource", "Settings");
        }

        /// <summary>
        /// The arrive animation moves its own RectTransform along a linear curve from 0 to 1. It
        /// gets fresh, empty start and end events that callers can add listeners to.
        /// </summary>
        static ArriveAnim MenuArrive(string name, Transform parent)
        {
            GameObject go = MenuUi(name, parent);
            ArriveAnim arrive = go.AddComponent<ArriveAnim>();
            Set(arrive, "_rectTransform", go.GetComponent<RectTransform>());
            Set(arrive, "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Set(arrive, "_onStart", new UnityEvent());
            Set(arrive, "_onEnd", new UnityEvent());
            return arrive;
        }
    }
}
