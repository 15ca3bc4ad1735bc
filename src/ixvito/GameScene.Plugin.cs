/*
 * The plugin part of the scene: the "Plugin" object (PluginScript with the services the game uses:
 * billing of the mystery bubble, tracking, banners and squares, interstitials, game services and the
 * cloud save), the game's tracking and rewarded videos, and the cloud join of the classic progression.
 */
using System;
using System.Collections;
using System.Reflection;
using MyCollection;
using PluginProps;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ixvito
{
    public static partial class GameScene
    {
        static PluginScript _plugin;

        static partial void BuildPlugin()
        {
            _plugin = Add<PluginScript>("Plugin", null);
            _plugin.eventHandler = "CollectionEventManager";
            _plugin.inAppAndroid = true;
            _plugin.tracker = true;
            _plugin.pub = true;
            _plugin.interstitiel = true;
            _plugin.gameCenter = true;
            _plugin.cloud = true;
            _plugin.listInApp.Add(new InApp { identifier = "MisteryBubble" });
            // 0: the menus' banner; 1 and 2: the square and the banner of CustomSquare.
            _plugin.listAds.Add(new AdConfig());
            _plugin.listAds.Add(new AdConfig { position = AdUserPos.CENTER, type = AdUserType.SQUARE });
            _plugin.listAds.Add(new AdConfig());

            _plugin.gameObject.AddComponent<IxvitoTracking>();
            VideoHandle video = _plugin.gameObject.AddComponent<VideoHandle>();
            Set(video, "_onNoVideoMessage", new TranslatedString("no_video"));
            Set(video, "_onSkipMessage", new TranslatedString("video_skipped"));
            Set(video, "_onFailedMessage", new TranslatedString("video_failed"));
            Set(video, "_onNoVideo", new UnityEvent());
            Set(video, "_onSkip", new UnityEvent());
            Set(video, "_onFailed", new UnityEvent());
        }

        static partial void WirePlugin()
        {
            // The ids the screens' [achievment] and [leaderboard] fields pick from the plugin's lists.
            PlugAchievement(Get<MiniGameSelector>(), "_discoverMiniGameAchievement", "discover_mini_game");
            PlugAchievement(Get<GiftPanel>(), "_giftAchievement", "gift");
            PlugAchievement(Get<ArcadeGameManager>(), "_stageAchievement", "arcade_stage");
            MiniGameManager miniGames = Get<MiniGameManager>();
            if (miniGames != null)
            {
                foreach (object game in (IList)Read(miniGames, "_miniGameActivations"))
                {
                    MiniGameData data = (MiniGameData)Read(game, "Data");
                    if (data == null)
                        continue;
                    if (string.IsNullOrEmpty(data.Leaderboard))
                        data.Leaderboard = "best_" + data.MiniGame;
                    _plugin.listLeaderboards.Add(new Leaderboard { idIOS = data.Leaderboard, idAndroid = data.Leaderboard });
                }

                // The mini-games' banner layout holds the square or the banner, by screen size.
                Pan layout = (Pan)Read(miniGames, "_bannerLayout");
                if (layout != null)
                {
                    CustomSquare ads = Add<CustomSquare>("Ads", layout.transform);
                    Set(ads, "_square", PlugAdSlot("SquareAd", ads.transform, 1));
                    Set(ads, "_banner", PlugAdSlot("BannerAd", ads.transform, 2));
                    layout.onShow.AddListener(ads.DisplayAds);
                }
            }

            // The menus' banner, and HideAllAds hiding every slot.
            HomePanel home = Get<HomePanel>();
            if (home != null)
                PlugAdSlot("HomeBannerAd", home.transform, 0);
            MenuManager menu = Get<MenuManager>();
            if (menu != null)
                Set(menu, "_lastAdIndex", _plugin.listAds.Count);

            // The game screens' tracking, as the scene's events call it.
            HandleTracking tracking = _plugin.GetComponent<HandleTracking>();
            PlugOnShow(Get<PausePanel>(), tracking.Pause);
            PlugTrackClick("ResumeButton", tracking.Pause_Resume);
            PlugTrackClick("RestartButton", tracking.Pause_Restart);
            PlugTrackClick("PauseMenuButton", tracking.Pause_Menu);
            PlugOnShow(Get<GameOverPanel>(), tracking.GameOver);
            PlugTrackClick("GameOverRetryButton", tracking.GameOver_Restart);
            PlugTrackClick("GameOverMenuButton", tracking.GameOver_Menu);
            PlugOnShow(Get<GoodJobPanel>(), tracking.GoodJob);
            PlugTrackClick("NextLevelButton", tracking.GoodJob_Next);
            PlugTrackClick("GoodJobMenuButton", tracking.GoodJob_Menu);

            // The sign-in answers reach the game services panel, which shows the player signed out.
            GameCenterPanel center = Get<GameCenterPanel>();
            if (center != null)
            {
                Set(center, "_autoConnect", true);
                PlugOnClick("LeaderboardButton", center.OnIOS);
                PlugOnClick("AchievementButton", _plugin.showAchievements);
            }

            ToastManager toast = Get<ToastManager>();
            if (toast != null)
            {
                VideoHandle video = _plugin.GetComponent<VideoHandle>();
                ((UnityEvent)Read(video, "_onNoVideo")).AddListener(toast.DisplayOnNoVideo);
                ((UnityEvent)Read(video, "_onSkip")).AddListener(toast.DisplayOnSkipVideo);
                ((UnityEvent)Read(video, "_onFailed")).AddListener(toast.DisplayOnVideoFailed);
            }

            // The classic progression joins the cloud save once the scene is awake.
            Action register = null;
            register = () =>
            {
                _plugin.onLateUpdate -= register;
                Cloud.I.Register(new ClassicBagProgression());
            };
            _plugin.onLateUpdate += register;
        }

        static void PlugOnShow(Component panel, UnityAction track)
        {
            if (panel != null)
                panel.GetComponent<Pan>().onShow.AddListener(track);
        }

        // Before the button's own action, so the screen is tracked as it was clicked.
        static void PlugTrackClick(string button, UnityAction track)
        {
            AdvancedButton b = Get<AdvancedButton>(button);
            if (b != null)
                b.OnStartClick.AddListener(track);
        }

        static void PlugOnClick(string button, UnityAction action)
        {
            Button b = Get<Button>(button);
            if (b != null)
                b.onClick.AddListener(action);
        }

        static AdsSprite PlugAdSlot(string name, Transform parent, int index)
        {
            AdsSprite slot = Add<AdsSprite>(name, parent);
            Set(slot, "_indexPubPluginScript", index);
            return slot;
        }

        static void PlugAchievement(Component holder, string field, string id)
        {
            if (holder == null)
                return;
            string named = (string)Read(holder, field);
            if (string.IsNullOrEmpty(named))
                Set(holder, field, id);
            else
                id = named;
            _plugin.listAchievements.Add(new Achievement { idIOS = id, idAndroid = id });
        }
    }
}
