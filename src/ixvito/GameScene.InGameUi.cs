/*
 * The in-game interface and the rewards: the in-game panel and what its HUD shows (GameInfo), the
 * pause, good job, game over, hint, double coins and gift panels, the player panel with the wallet,
 * and the singletons behind them (Wallet, Reward, ClassicReward, GiftManager, Hint, Tutorial...).
 * Panels go under the root canvas; the singletons sit on an active holder of their own, since the
 * game finds them while their panels are hidden. Buttons carry readable names for the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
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
        /// Holder of the area's singletons; BuildIgHint and BuildIgDoubleCoins search it for
        /// components that earlier builders added.
        /// </summary>
        static Transform _igSys;
        /// <summary>
        /// Root of the in-game interface, made under the canvas and moved under UI in WireInGameUi;
        /// IgRect parents to it when given no parent.
        /// </summary>
        static Transform _igUi;
        /// <summary>
        /// Panels by name, filled by IgPan; a repeated name replaces the earlier panel, and reading
        /// a name not yet made throws KeyNotFoundException, which fixes the order of the builders.
        /// </summary>
        static Dictionary<string, Pan> _igPans = new Dictionary<string, Pan>();

        /// <summary>
        /// Read only when a button or back press fires, so MainManager.instance need not exist
        /// while building; the cast throws InvalidCastException if the instance is not a
        /// MainManager.
        /// </summary>
        static MainManager igMain
        {
            get { return (MainManager)MainManager.instance; }
        }

        static partial void BuildInGameUi()
        {
            _igSys = Make("InGameSystems", null).transform;
            _igUi = IgRect("InGameUi", _canvas).transform;

            Add<Reward>("Reward", _igSys);
            // The core area also adds a ClassicReward with base 10 and bonus pack index 5; this
            // adds one with the same values only when none exists yet.
            if (Get<ClassicReward>() == null)
            {
                ClassicReward classicReward = _igSys.gameObject.AddComponent<ClassicReward>();
                Set(classicReward, "_baseReward", 10);
                Set(classicReward, "_bonusPackIndex", 5);
            }

            // Order matters: the player panel registers TopBannerPanel for the end level and game
            // over panels, and the HUD makes InGamePanel and InGameDoubleCoins, which the hint and
            // double coins builders look up.
            BuildIgPlayerPanel();
            BuildIgHud();
            BuildIgHint();
            BuildIgPause();
            BuildIgGoodJob();
            BuildIgGameOver();
            BuildIgGift();
            BuildIgDoubleCoins();
            BuildIgEndLevel();
        }

        static void BuildIgPlayerPanel()
        {
            Wallet wallet = Add<Wallet>("Wallet", _igSys);
            PlayerPanel player = Add<PlayerPanel>("PlayerPanel", _igSys);
            Transform bar = IgRect("PlayerBar", _igUi).transform;
            // Empty panels, registered so the player panel and later builders can reference them.
            IgPan("TopBannerPanel", _igUi);
            IgPan("ScreenGroup", _igUi);

            // IgArrive makes each piece inactive; the coin and crystal pieces are switched on so
            // they show as soon as the wallet bar itself is activated.
            ArriveAnim walletAnim = IgArrive("WalletBar", bar);
            Set(player, "_wallet", walletAnim);
            ArriveAnim coins = IgArrive("WalletCoins", walletAnim.transform);
            coins.gameObject.SetActive(true);
            ArriveAnim crystals = IgArrive("WalletCrystals", walletAnim.transform);
            crystals.gameObject.SetActive(true);
            Set(player, "_walletCoins", coins);
            Set(player, "_walletCrystals", crystals);
            // Each text type keeps its count in a differently named field, _coins or _crystals.
            WalletCoinsText coinsText = IgWalletText<WalletCoinsText>("CoinsText", coins.transform, "_coins");
            Set(coinsText, "_removeRewardAtStart", true);
            IgWalletText<WalletCrystalText>("CrystalsText", crystals.transform, "_crystals");
            Set(wallet, "_addCoinsBox", IgRect("AddCoinsBox", coins.transform).gameObject);
            Set(wallet, "_addCrystalBox", IgRect("AddCrystalBox", crystals.transform).gameObject);

            // Each button reaches PlayerPanel.instance at click time, not at build time.
            Set(player, "_settings", IgArrive("TopSettings", bar, "TopSettingsButton", () => PlayerPanel.instance.OnSettings()));
            Set(player, "_skinSelector", IgArrive("TopSkins", bar, "TopSkinsButton", () => PlayerPanel.instance.ShowOnlySkinSelector()));
            Set(player, "_discovery", IgArrive("TopDiscovery", bar, "TopDiscoveryButton", () => PlayerPanel.instance.ShowOnlyDiscovery()));
            // Both back buttons call the shared BackButton.PressBack.
            Set(player, "_back", IgArrive("TopBack", bar, "TopBackButton", BackButton.PressBack));
            Set(player, "_backSquare", IgArrive("TopBackSquare", bar, "TopBackSquareButton", BackButton.PressBack));
            Set(player, "_home", IgArrive("TopHome", bar, "TopHomeButton", () => PlayerPanel.instance.ShowOnlyHome()));
            Set(player, "_levelSelector", IgArrive("TopLevelSelector", bar, "TopLevelSelectorButton", () => PlayerPanel.instance.ShowLevelSelector()));
            Set(player, "_backMiniGame", IgArrive("TopMiniGameBack", bar, "TopMiniGameBackButton", () => MiniGameManager.instance.OnBack()));
            Set(player, "_pauseMiniGame", IgArrive("TopMiniGamePause", bar, "TopMiniGamePauseButton", () => MiniGameManager.instance.OnBack()));
            Set(player, "_topBannerPan", _igPans["TopBannerPanel"]);
            Set(player, "_screenGroup", _igPans["ScreenGroup"]);
        }

        static T IgWalletText<T>(string name, Transform parent, string countField) where T : MonoBehaviour
        {
            // The count, its text component, its AnimCount and its GenericScale all live on one
            // object.
            CustomCount count = IgUi<CustomCount>(name, parent);
            T text = count.gameObject.AddComponent<T>();
            Set(text, countField, count);
            Set(text, "_animCount", count.gameObject.AddComponent<AnimCount>());
            Set(text, "_countDuration", 0.5f);
            Set(text, "_scaleAnim", IgScale(count.gameObject, 0.2f));
            return text;
        }

        // The HUD of a game: touches, level, pack, stage, score, touch gain and the hint button.
        static void BuildIgHud()
        {
            GameInfo info = Add<GameInfo>("GameInfo", _igSys);
            Pan inGame = IgPan("InGamePanel", _igUi);
            // The back key does not hide the in-game panel; like the pause button, it asks the
            // main manager to handle an in-game back.
            BackButton back = inGame.gameObject.AddComponent<BackButton>();
            back.hideOnBack = false;
            back.onBack.AddListener(() => igMain.HandleInGameBack());
            IgButton("PauseButton", inGame.transform, () => igMain.HandleInGameBack());

            GameObject global = IgRect("Hud", inGame.transform).gameObject;
            // The whole Hud group fades from 0 to 1 over 0.3 seconds as one.
            Set(info, "_globalAnim", global.AddComponent<FadeAnim>());
            Set(info, "_globalConfig", IgAnim(0.3f, new[] { 0f }, new[] { 1f }));

            TouchInfoAnim touch = new TouchInfoAnim();
            // The touch counter moves between two marker rects, TouchStart and TouchEnd, over 0.3
            // seconds on the curve named default that the core area registers.
            RectTransform counter = IgRect("TouchCounter", inGame.transform);
            Transform touchStart = IgRect("TouchStart", inGame.transform);
            Transform touchEnd = IgRect("TouchEnd", inGame.transform);
            ManualMoveAnim move = counter.gameObject.AddComponent<ManualMoveAnim>();
            Set(move, "_start", touchStart);
            Set(move, "_end", touchEnd);
            Set(move, "_duration", 0.3f);
            Set(move, "_curveName", "default");
            Set(move, "_anim", counter.gameObject.AddComponent<AnimComponentUI>());
            Set(info, "_moveTouch", move);
            Set(info, "_startTouchScale", IgScale(counter.gameObject, 0.3f));
            CustomText touchText = IgUi<CustomText>("TouchText", counter);
            // Must come before the GetComponent call two lines below, which reads the
            // AnimComponentUI that IgScale adds to the touch text.
            Set(info, "_endTouchScale", IgScale(touchText.gameObject, 0.2f));
            Set(touch, "_touchInfo", touchText);
            Set(touch, "_touchAnimTransform", touchText.GetComponent<AnimComponentUI>());
            // Both values go from 1.3 to 1 over 0.2 seconds.
            Set(touch, "_scaleConfig", IgAnim(0.2f, new[] { 1.3f, 1.3f }, new[] { 1f, 1f }));
            // The plural word comes from a translation key, while the French singular and four
            // Russian forms, chosen by the count range in each field's name, are given directly.
            Set(touch, "_touchesTranslated", new TranslatedString("touches"));
            Set(touch, "_frenchSingleTouch", "touche");
            Set(touch, "_russianTouch0", "касаний");
            Set(touch, "_russianTouch1", "касание");
            Set(touch, "_russianTouch2_4", "касания");
            Set(touch, "_russianTouch5_20", "касаний");
            Set(info, "_touchAnim", touch);
            Set(info, "_onTouchScaleSound", new RefAudioClip());
            Set(info, "_onTouchMoveSound", new RefAudioClip());

            // Level and pack anims get only their text templates here; the stage anim also gets
            // its text under the Hud.
            LevelInfoAnim level = new LevelInfoAnim();
            Set(level, "_template", new TranslatedString("level"));
            Set(info, "_levelAnim", level);
            PackInfoAnim pack = new PackInfoAnim();
            Set(pack, "_template", new TranslatedString("pack"));
            Set(info, "_packAnim", pack);
            StageInfoAnim stage = new StageInfoAnim();
            Set(stage, "_levelInfo", IgUi<CustomText>("StageText", global.transform));
            Set(stage, "_template", new TranslatedString("stage"));
            Set(info, "_stageAnim", stage);

            ScoreInfoAnim score = new ScoreInfoAnim();
            CustomCount scoreText = IgUi<CustomCount>("ScoreText", global.transform);
            // The score count has an AnimCount and an AnimComponentUI on the same object, the
            // latter driven by a 1.2 to 1 scale config.
            Set(score, "_scoreInfo", scoreText);
            Set(score, "_scoreAnimCount", scoreText.gameObject.AddComponent<AnimCount>());
            Set(score, "_scoreAnimTransform", scoreText.gameObject.AddComponent<AnimComponentUI>());
            Set(score, "_scaleConfig", IgAnim(0.2f, new[] { 1.2f, 1.2f }, new[] { 1f, 1f }));
            Set(info, "_scoreAnim", score);

            // IgGainAnim fills both anims, which differ only in the names of their count and
            // transform fields.
            Set(info, "_touchGainAnim", IgGainAnim(new TouchGainAnim(), "TouchGainText", global.transform, "_gainTouch", "_animTransform"));
            Set(info, "_comboAnim", IgGainAnim(new ComboInfoAnim(), "ComboText", global.transform, "_comboInfo", "_comboAnimTransform"));

            // The double coins timer is placed under the Hud group.
            IgDoubleCoinsTimer(global.transform);
        }

        // TouchGainAnim and ComboInfoAnim: a count that pops up and fades.
        static T IgGainAnim<T>(T anim, string name, Transform parent, string countField, string transformField)
        {
            CustomCount count = IgUi<CustomCount>(name, parent);
            // The prefix follows the field name: _gainTouch shows + before the count, and any
            // other field, such as _comboInfo, shows x.
            Set(count, "_prefix", countField == "_gainTouch" ? "+" : "x");
            Set(anim, countField, count);
            Set(anim, "_fadeAnim", count.gameObject.AddComponent<FadeAnim>());
            Set(anim, "_tierCount", 5);
            Set(anim, "_speed", 0.05f);
            Set(anim, "_scaleConfig", IgAnim(0.2f, new[] { 1f, 1f }, new[] { 1.2f, 1.2f }));
            // Fade in over 0.1 seconds, then out over 0.5, for 0.6 seconds in all.
            AnimListConfig fade = ScriptableObject.CreateInstance<AnimListConfig>();
            Set(fade, "_configs", new List<AnimConfig> { IgAnim(0.1f, new[] { 0f }, new[] { 1f }), IgAnim(0.5f, new[] { 1f }, new[] { 0f }) });
            Set(anim, "_fadeConfig", fade);
            Set(anim, transformField, count.gameObject.AddComponent<AnimComponentUI>());
            return anim;
        }

        static void IgDoubleCoinsTimer(Transform parent)
        {
            InGameDoubleCoins doubleCoins = Add<InGameDoubleCoins>("InGameDoubleCoins", _igSys);
            // No wait before the first offer, then a wait between 120 and 300 seconds before each
            // later one; the bonus lasts 60 minutes.
            Set(doubleCoins, "_rangeInSecondBeforeFirstApparition", Vector2.zero);
            Set(doubleCoins, "_rangeInSecondBeforeOtherApparitions", new Vector2(120f, 300f));
            Set(doubleCoins, "_bonusTimeInMinutes", 60f);
            Text timer = IgUi<Text>("DoubleCoinsTimer", parent);
            // The timer text's own object serves as the offer's button.
            Set(timer.gameObject.AddComponent<TimerDoubleCoins>(), "_timer", timer);
            Set(doubleCoins, "_button", timer.gameObject);
        }

        static void BuildIgHint()
        {
            Hint hint = Add<Hint>("Hint", _igSys);
            HintPointer pointer = Add<HintPointer>("HintPointer", _igSys, false);
            // The pointer's config scales from 1 to 1.2 over 0.5 seconds.
            Set(pointer, "_config", IgAnim(0.5f, new[] { 1f, 1f }, new[] { 1.2f, 1.2f }));
            Set(hint, "_pointer", pointer);
            Set(hint, "_shadow", Add<ShadowHint>("ShadowHint", _igSys, false));
            MaskArt(Get<MyMask>("ShadowHint"));
            Tutorial tutorial = Add<Tutorial>("Tutorial", _igSys);
            // Pairs of field name and value: the classic tutorial covers one level of pack 1, and
            // the discovery entry introduces stone bubbles at pack 3, level 0, with the tuto_stone
            // text.
            IgTutorials(tutorial, "_classicTutorialLevels", "PackIndex", 1, "LevelCount", 1);
            IgTutorials(tutorial, "_discoverLevels", "PackIndex", 3, "LevelIndex", 0, "BubbleType", EBubbleType.Stone, "Text", new TranslatedString("tuto_stone"));

            Transform hud = _igPans["InGamePanel"].transform;
            // The hint button lives inside the in-game panel, so BuildIgHud must have registered
            // InGamePanel first.
            InGameHintButton button = IgRect("InGameHint", hud).gameObject.AddComponent<InGameHintButton>();
            Set(button, "_hintButton", IgButton("HintButton", button.transform, button.OnHintButton));
            // Found with inactive objects included; [0] throws if BuildIgHud has not added
            // GameInfo.
            Set(_igSys.GetComponentsInChildren<GameInfo>(true)[0], "_hint", button);

            Pan popup = IgPan("HintPopup", _igUi);
            // The back key answers no to the hint offer.
            popup.gameObject.AddComponent<BackButton>().onBack.AddListener(button.OnNo);
            Set(button, "_popup", popup);
            AdvancedButton crystal = IgButton("HintCrystalButton", popup.transform, button.OnCrystalHintButton);
            // The crystal button carries its price display, with a count text and two sprites.
            CrystalHintButton price = crystal.gameObject.AddComponent<CrystalHintButton>();
            Set(price, "_background", crystal.GetComponent<Image>());
            Set(price, "_count", IgUi<Text>("HintCrystalCount", crystal.transform));
            Set(price, "_enableSprite", new Sprite());
            Set(price, "_disableSprite", new Sprite());
            Set(button, "_videoButton", IgButton("HintVideoButton", popup.transform, button.OnYes));
            IgButton("HintNoButton", popup.transform, button.OnNo);
            Set(button, "_explanationText", IgText("HintExplanation", popup.transform, "Get the solution"));
            Text timer = IgUi<Text>("HintTimerText", popup.transform);
            Set(button, "_timerText", timer.gameObject);
            // The popup's timer calls OnReady or OnNotReady on the button through its two events.
            HintTimer hintTimer = popup.gameObject.AddComponent<HintTimer>();
            Set(hintTimer, "_timer", timer);
            Set(hintTimer, "_onReady", IgEvent(button.OnReady));
            Set(hintTimer, "_onNotReady", IgEvent(button.OnNotReady));
        }

        // Sets one of the tutorial's lists to a single entry, given as field names and values.
        static void IgTutorials(Tutorial tutorial, string listField, params object[] namesAndValues)
        {
            // Only private instance fields declared on Tutorial are found; a wrong name leaves
            // field null and the next line throws.
            FieldInfo field = typeof(Tutorial).GetField(listField, BindingFlags.Instance | BindingFlags.NonPublic);
            // A new list of the field's own type replaces whatever list the tutorial held.
            IList list = (IList)Activator.CreateInstance(field.FieldType);
            object entry = Activator.CreateInstance(field.FieldType.GetGenericArguments()[0], true);
            // Reads names and values two at a time; an odd count throws IndexOutOfRangeException
            // on the last name.
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                Set(entry, (string)namesAndValues[i], namesAndValues[i + 1]);
            }
            list.Add(entry);
            Set(tutorial, listField, list);
        }

        static void BuildIgPause()
        {
            Pan pan = IgPan("PausePanel", _igUi);
            PausePanel pause = pan.gameObject.AddComponent<PausePanel>();
            // Init runs each time the pause panel shows, and the back key resumes.
            pan.onShow.AddListener(pause.Init);
            pan.gameObject.AddComponent<BackButton>().onBack.AddListener(pause.OnResume);
            Set(pause, "_level", IgText("PauseLevelText", pan.transform, ""));
            Set(pause, "_pack", IgText("PausePackText", pan.transform, ""));
            Set(pause, "_miniGameTitle", IgText("PauseMiniGameTitle", pan.transform, ""));
            Set(pause, "_prefixMiniGameTitle", "");
            // Stored as a GameObject, unlike the resume and menu buttons, which are not stored.
            Set(pause, "_retryButton", IgButton("RestartButton", pan.transform, pause.OnRestart).gameObject);
            IgButton("ResumeButton", pan.transform, pause.OnResume);
            IgButton("PauseMenuButton", pan.transform, pause.OnLevelSelector);
        }

        static void BuildIgGoodJob()
        {
            Pan pan = IgPan("GoodJobPanel", _igUi);
            GoodJobPanel goodJob = pan.gameObject.AddComponent<GoodJobPanel>();
            pan.onShow.AddListener(goodJob.Init);
            BackButton back = pan.gameObject.AddComponent<BackButton>();
            // Back does not hide the panel by itself; GoodJobPanel.OnBack decides.
            back.hideOnBack = false;
            back.onBack.AddListener(goodJob.OnBack);
            Transform t = pan.transform;
            Set(goodJob, "_goodJobPan", pan.gameObject);
            Set(goodJob, "_background", IgUi<Image>("GoodJobBackground", t));
            Set(goodJob, "_halo", IgUi<Image>("GoodJobHalo", t));
            // Classic and mini-game variants of the background and halo each get an empty sprite.
            foreach (string sprite in new[] { "_backgroundClassic", "_haloClassic", "_backgroundMiniGames", "_haloMiniGames" })
            {
                Set(goodJob, sprite, new Sprite());
            }

            AnimComponentUI title = IgUi<AnimComponentUI>("GoodJobTitle", t);
            Set(goodJob, "_titleAnim", title);
            Set(goodJob, "_titleGoodJob", IgUi<Image>("GoodJobTitleImage", title.transform));
            Set(goodJob, "_logoMiniGames", IgUi<Image>("MiniGameLogo", title.transform));

            AnimComponentUI score = IgUi<AnimComponentUI>("GoodJobScore", t);
            Set(goodJob, "_scoreAnim", score);
            Set(goodJob, "_classicScore", IgUi<CustomText>("ClassicScore", score.transform));
            Set(goodJob, "_miniGameScore", IgUi<CustomCount>("MiniGameScore", score.transform));
            Set(goodJob, "_miniGameBestScore", IgUi<CustomText>("MiniGameBestScore", score.transform));
            Set(goodJob, "_bestScoreTemplate", new TranslatedString("best_score"));
            Set(goodJob, "_miniGameNew", IgAppear("MiniGameNew", score.transform));
            Set(goodJob, "_packText", IgText("GoodJobPack", score.transform, ""));
            Set(goodJob, "_levelText", IgText("GoodJobLevel", score.transform, ""));
            Set(goodJob, "_stagePanel", IgUi<CustomText>("GoodJobStage", score.transform));
            GameObject touchPanel = IgRect("GoodJobTouches", score.transform).gameObject;
            Set(goodJob, "_touchPanel", touchPanel);
            Set(goodJob, "_touchCount", IgUi<CustomCount>("GoodJobTouchCount", touchPanel.transform));
            Set(goodJob, "_arcadeRewardPosition", IgRect("ArcadeRewardPosition", t));

            MultipleParent rewardParent = IgParents("GoodJobReward", t);
            AnimComponentUI reward = rewardParent.gameObject.AddComponent<AnimComponentUI>();
            Set(goodJob, "_rewardAnim", reward);
            Set(goodJob, "_rewardParent", rewardParent);
            RewardText rewardText = reward.gameObject.AddComponent<RewardText>();
            CustomCount rewardCount = IgUi<CustomCount>("RewardCount", reward.transform);
            Set(rewardCount, "_prefix", "+");
            Set(rewardText, "_reward", rewardCount);
            Set(rewardText, "_delayBeforeEvents", 0.5f);
            // After the reward shows, the wallet plays its coin gain and, if a WalletCoinsText
            // exists when this fires, it adds the reward; the search happens at that moment, not
            // at build time.
            Set(rewardText, "_onDisplay", IgEvent(() =>
            {
                Wallet.instance.PlayAddCoins();
                WalletCoinsText coins = UnityEngine.Object.FindObjectOfType<WalletCoinsText>();
                if (coins != null)
                {
                    coins.AddReward();
                }
            }));

            // The buttons, like the reward, sit on a MultipleParent so they can move between the
            // default, arcade and x2 places.
            MultipleParent buttonParent = IgParents("GoodJobButtons", t);
            Set(goodJob, "_buttonAnim", buttonParent.gameObject.AddComponent<AnimComponentUI>());
            Set(goodJob, "_buttonParent", buttonParent);
            Transform buttons = buttonParent.transform;
            Set(goodJob, "_nextLevel", IgButton("NextLevelButton", buttons, goodJob.OnClassicNext));
            // No click listener is added here for the bonus stage button.
            Set(goodJob, "_nextBonusStage", IgButton("NextBonusStageButton", buttons, null));
            Set(goodJob, "_retry", IgButton("GoodJobRetryButton", buttons, goodJob.OnRetry));
            // Disables the good job panel before going back to the menu.
            Set(goodJob, "_levelSelector", IgButton("GoodJobMenuButton", buttons, () =>
            {
                igMain.DisableGoodJob();
                igMain.BackToMenu();
            }));
            Set(goodJob, "_leaderboard", IgButton("GoodJobLeaderboardButton", buttons, goodJob.OnLeaderboard));
            // All four parts appear by scaling from 0 to 1 over 0.2 seconds.
            foreach (string anim in new[] { "_titleConfig", "_scoreConfig", "_rewardConfig", "_buttonConfig" })
            {
                Set(goodJob, anim, IgAnim(0.2f, new[] { 0f, 0f }, new[] { 1f, 1f }));
            }

            ArcadeTouchesAnim touches = IgUi<ArcadeTouchesAnim>("ArcadeTouches", touchPanel.transform);
            Set(touches, "_anim", touches.gameObject.AddComponent<AnimComponentUI>());
            Set(touches, "_scaleConfig", IgAnim(0.2f, new[] { 0f, 0f }, new[] { 1f, 1f }));
            CustomCount touchCount = IgUi<CustomCount>("ArcadeTouchCount", touches.transform);
            Set(touches, "_countAnim", touchCount.gameObject.AddComponent<AnimCount>());
            CustomCount gain = IgUi<CustomCount>("ArcadeTouchGain", touches.transform);
            Set(gain, "_prefix", "+");
            Set(touches, "_gainTouchesText", gain);
            Set(touches, "_gainTouchesAnim", gain.gameObject.AddComponent<AnimComponentUI>());
            Set(touches, "_gainTouchesConfig", IgAnim(0.2f, new[] { 0f, 0f }, new[] { 1f, 1f }));
            Set(touches, "_countDuration", 0.5f);
            Set(touches, "_countDelay", 0.1f);
            Set(goodJob, "_arcadeTouchesAnim", touches);

            DoubleCoinsOnGoodJob x2 = IgUi<DoubleCoinsOnGoodJob>("GoodJobDoubleCoins", t);
            Set(goodJob, "_doubleCoins", x2);
            GameObject box = IgRect("X2Box", x2.transform).gameObject;
            Set(x2, "_x2Box", box);
            // Two bubbles stored as _bubbleLeft and _bubbleRight by name; each is switched on
            // because IgArrive makes it inactive.
            foreach (string side in new[] { "Left", "Right" })
            {
                ArriveAnim bubble = IgArrive("X2Bubble" + side, box.transform);
                bubble.gameObject.SetActive(true);
                Set(x2, "_bubble" + side, bubble);
            }
            AppearanceAnim dialog = IgAppear("X2Dialog", box.transform);
            Set(x2, "_dialog", dialog);
            AdvancedButton video = IgButton("X2VideoButton", dialog.transform, x2.OnDoubleCoinsWithVideo);
            Set(x2, "_dialogButton", video);
            Set(x2, "_videoIcon", IgRect("X2VideoIcon", video.transform).gameObject);
            Set(x2, "_bubbleText", IgText("X2Text", video.transform, "x2 coins?"));
            Set(x2, "_bubbleWellDoneText", IgText("X2WellDoneText", video.transform, "Well done!"));
            // The x2 offer shares the button and reward parents with GoodJobPanel, so both move
            // the same objects.
            Set(x2, "_buttonParent", buttonParent);
            Set(x2, "_rewardParent", rewardParent);
        }

        // An object that moves between the places named default, arcade and x2 of the good job.
        static MultipleParent IgParents(string name, Transform panel)
        {
            // Parent is a private nested type, so the list is a List<Parent> built with
            // MakeGenericType.
            Type entryType = typeof(MultipleParent).GetNestedType("Parent", BindingFlags.NonPublic);
            IList entries = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(entryType));
            // Each place is a rect named after the object and the place, e.g.
            // GoodJobReward_arcade, directly under the panel.
            foreach (string place in new[] { "default", "arcade", "x2" })
            {
                object entry = Activator.CreateInstance(entryType, true);
                Set(entry, "_name", place);
                Set(entry, "_transform", IgRect(name + "_" + place, panel).transform);
                entries.Add(entry);
            }
            // Transform.Find looks among the panel's direct children and finds the default place
            // just made, so the object starts in its default place.
            MultipleParent parent = IgUi<MultipleParent>(name, panel.Find(name + "_default"));
            Set(parent, "_parent", entries);
            return parent;
        }

        // The screen after the last level of the last pack; a tap goes back to the level selector.
        static void BuildIgEndLevel()
        {
            Pan pan = IgPan("EndLevelPanel", _igUi);
            EndLevel endLevel = pan.gameObject.AddComponent<EndLevel>();
            Set(endLevel, "_endLevel", pan);
            Set(endLevel, "_banner", _igPans["TopBannerPanel"]);
            // The text starts empty and carries the translation key end_level.
            IgText("EndLevelText", pan.transform, "").gameObject.AddComponent<TextTranslation>().key = "end_level";
        }

        static void BuildIgGameOver()
        {
            Pan pan = IgPan("GameOverPanel", _igUi);
            GameOverPanel gameOver = pan.gameObject.AddComponent<GameOverPanel>();
            pan.onShow.AddListener(gameOver.Init);
            // The back key and the menu button share this action; back does not hide the panel
            // itself.
            UnityAction toMenu = () =>
            {
                igMain.DisableGameOver();
                igMain.BackToMenu();
            };
            BackButton back = pan.gameObject.AddComponent<BackButton>();
            back.hideOnBack = false;
            back.onBack.AddListener(toMenu);
            Set(gameOver, "_topBannerLayout", _igPans["TopBannerPanel"]);
            // Challenge gets two buttons paired with OnCombo and OnCrystalHint; arcade gets one
            // paired with OnComboArcade.
            Set(gameOver, "_challenge", IgGameOverView("Challenge", pan.transform, new[] { "WatchSolutionButton", "CrystalSolutionButton" }, new UnityAction[] { gameOver.OnCombo, gameOver.OnCrystalHint }));
            // Must follow the challenge view, which makes the CrystalSolutionButton whose label
            // shows the crystal cost with singular and plural keys.
            Text crystalCost = IgText("Label", Get<AdvancedButton>("CrystalSolutionButton").transform, "");
            WatchSolutionTranslate cost = crystalCost.gameObject.AddComponent<WatchSolutionTranslate>();
            Set(cost, "_text", crystalCost);
            Set(cost, "_sentenceTemplate", new TranslatedString("crystal_solution"));
            Set(cost, "_singleValue", new TranslatedString("crystal_one"));
            Set(cost, "_multipleValues", new TranslatedString("crystal_many"));
            Set(gameOver, "_arcade", IgGameOverView("Arcade", pan.transform, new[] { "ArcadeVideoButton" }, new UnityAction[] { gameOver.OnComboArcade }));
            Set(gameOver, "_watchVideoArcadeText", IgText("ArcadeVideoText", pan.transform, ""));
            Set(gameOver, "_template", new TranslatedString("watch_video_touches"));
            AdvancedButton retry = IgButton("GameOverRetryButton", pan.transform, () =>
            {
                igMain.DisableGameOver();
                igMain.RestartGame();
            });
            // The retry button's own object also appears by scaling from 0 to 1.
            Set(gameOver, "_restartButton", IgAppear(retry.gameObject));
            IgButton("GameOverMenuButton", pan.transform, toMenu);
        }

        static object IgGameOverView(string name, Transform panel, string[] buttons, UnityAction[] actions)
        {
            // GameOverView is a private nested type, so it is made and filled through reflection
            // and returned as object.
            object view = Activator.CreateInstance(typeof(GameOverPanel).GetNestedType("GameOverView", BindingFlags.NonPublic), true);
            GameObject combo = IgRect(name + "GameOver", panel).gameObject;
            Set(view, "_combo", combo);
            Set(view, "_getTheSolutionAppearance", IgAppear(name + "GetSolution", combo.transform));
            AppearanceAnim appear = IgAppear(name + "Combo", combo.transform);
            Set(view, "_comboAppearance", appear);
            // Buttons and actions pair by index; actions must be at least as long as buttons, or
            // the loop throws IndexOutOfRangeException.
            for (int i = 0; i < buttons.Length; i++)
            {
                IgButton(buttons[i], appear.transform, actions[i]);
            }
            // The combo fill runs for 5 seconds on the default curve; its object is also stored as
            // _fill.
            ComboAnim fill = IgUi<ComboAnim>(name + "ComboFill", combo.transform);
            Set(fill, "_duration", 5f);
            Set(fill, "_curve", "default");
            Set(view, "_comboAnim", fill);
            Set(view, "_fill", fill.gameObject);
            return view;
        }

        static void BuildIgGift()
        {
            GiftManager gifts = Add<GiftManager>("GiftManager", _igSys);
            // One challenge gift: the Cat skin at pack 1, level 2.
            GiftManager.ChallengeGiftToken challengeGift = new GiftManager.ChallengeGiftToken();
            challengeGift.SkinToUnlock = ESkinName.Cat;
            challengeGift.PackIndex = 1;
            challengeGift.LevelIndex = 2;
            Set(gifts, "_challengeGifts", new List<GiftManager.ChallengeGiftToken> { challengeGift });
            List<GiftManager.MiniGamesGiftToken> miniGameGifts = new List<GiftManager.MiniGamesGiftToken>();
            ESkinName[] skins = { ESkinName.Pics, ESkinName.MadMax, ESkinName.Axolot, ESkinName.Vampire, ESkinName.Mummy, ESkinName.Casino };
            // One gift per EMiniGame at score 50; the game's value indexes skins, so more than six
            // mini games, or values outside 0 to 5, throw IndexOutOfRangeException.
            foreach (EMiniGame game in Enum.GetValues(typeof(EMiniGame)))
            {
                GiftManager.MiniGamesGiftToken token = new GiftManager.MiniGamesGiftToken();
                token.MiniGame = game;
                token.Score = 50;
                token.SkinToUnlock = skins[(int)game];
                miniGameGifts.Add(token);
            }
            Set(gifts, "_miniGameGifts", miniGameGifts);

            GiftPanel gift = Add<GiftPanel>("GiftPanels", _igUi);
            Pan pan = IgPan("GiftPanel", gift.transform);
            Pan onlySkin = IgPan("GiftOnlySkinPanel", gift.transform);
            Set(gift, "_pan", pan);
            Set(gift, "_onlySkinPan", onlySkin);
            // The opening gift and its bubble are drawn by whichever of the two panels shows.
            Transform content = IgRect("GiftContent", pan.transform).transform;
            pan.onShow.AddListener(() =>
            {
                // SetParent with false keeps the content's local layout as it moves into this
                // panel; the full panel also shows only the wallet and saves the panel
                // configuration before Init.
                content.SetParent(pan.transform, false);
                PlayerPanel.instance.DisplayOnlyWallet();
                PlayerPanel.instance.SaveConfigForGift();
                gift.Init();
            });
            onlySkin.onShow.AddListener(() =>
            {
                content.SetParent(onlySkin.transform, false);
                gift.StartGiftOnlySkin();
            });
            // The full gift panel's back key neither hides it nor gets a listener here, while on
            // the skin-only panel back calls Pass.
            pan.gameObject.AddComponent<BackButton>().hideOnBack = false;
            onlySkin.gameObject.AddComponent<BackButton>().onBack.AddListener(gift.Pass);

            // The whole-screen button gets no listener here.
            Set(gift, "_screenButton", IgButton("GiftScreenButton", content, null));
            Set(gift, "_title", IgText("GiftTitle", content, "A gift!").gameObject);
            Set(gift, "_giftText", IgText("GiftText", content, "Tap to open"));
            Set(gift, "_unlockText", IgText("GiftUnlockText", content, "New skin unlocked!"));
            RectTransform box = IgRect("Gift", content);
            GiftIdleAnim idle = box.gameObject.AddComponent<GiftIdleAnim>();
            Set(idle, "_speed", 60f);
            Set(idle, "_sideDuration", 0.3f);
            Set(idle, "_moveDuration", 1f);
            Set(idle, "_pauseDuration", 1f);
            Set(gift, "_giftIdle", idle);
            // The gift box scales 1.2 to 1 through IgScale, and the closed and open looks each
            // fade on their own child.
            Set(gift, "_scaleGift", IgScale(box.gameObject, 0.3f));
            Set(gift, "_closeGift", IgUi<FadeAnim>("GiftClosed", box));
            Set(gift, "_openGift", IgUi<FadeAnim>("GiftOpen", box));
            Set(gift, "_appearConfig", IgAnim(0.3f, new[] { 0f }, new[] { 1f }));
            Set(gift, "_disapearConfig", IgAnim(0.3f, new[] { 1f }, new[] { 0f }));
            FadeAnim bubbleFade = IgUi<FadeAnim>("GiftBubble", content);
            Set(gift, "_bubbleFade", bubbleFade);
            Set(gift, "_bubble", ShopBubble("GiftUiBubble", bubbleFade.transform));
        }

        static void BuildIgDoubleCoins()
        {
            // Relies on the InGameDoubleCoins that BuildIgHud made; [0] throws if it is missing.
            InGameDoubleCoins doubleCoins = _igSys.GetComponentsInChildren<InGameDoubleCoins>(true)[0];
            Pan pan = IgPan("DoubleCoinsPanel", _igUi);
            Set(doubleCoins, "_inGameDoubleCoinsPan", pan);
            // The back key declines the offer, as the no button does.
            pan.gameObject.AddComponent<BackButton>().onBack.AddListener(doubleCoins.OnNo);
            Text offer = IgText("DoubleCoinsText", pan.transform, "");
            // The offer text gets a sentence key plus singular and plural hour keys.
            DoubleCoinTranslate hours = offer.gameObject.AddComponent<DoubleCoinTranslate>();
            Set(hours, "_text", offer);
            Set(hours, "_sentenceTemplate", new TranslatedString("double_coins"));
            Set(hours, "_singleValue", new TranslatedString("hour_one"));
            Set(hours, "_multipleValues", new TranslatedString("hour_many"));
            IgButton("DoubleCoinsYesButton", pan.transform, doubleCoins.OnYes);
            IgButton("DoubleCoinsNoButton", pan.transform, doubleCoins.OnNo);
        }

        static partial void WireInGameUi()
        {
            UI ui = Get<UI>();
            // Moves the in-game interface under UI when one exists and it is not already there;
            // SetParent with false keeps its local layout.
            if (ui != null && _igUi.parent != ui.transform)
            {
                _igUi.SetParent(ui.transform, false);
            }
            // Every button, inactive ones included, gets the UI reference, which is null when no
            // UI exists.
            foreach (AdvancedButton button in _igUi.GetComponentsInChildren<AdvancedButton>(true))
            {
                button.ui = ui;
            }

            // Singletons another area may have made: whoever made one first keeps it.
            if (Get<ClassicProgression>() == null)
            {
                _igSys.gameObject.AddComponent<ClassicProgression>();
            }
            if (Get<ArcadeReward>() == null)
            {
                // Same reward per level as the core area's ArcadeReward.
                Set(_igSys.gameObject.AddComponent<ArcadeReward>(), "_rewardPerLevel", 2);
            }
            if (Get<VideoHandle>() == null)
            {
                _igSys.gameObject.AddComponent<VideoHandle>();
            }

            // The player panel's buttons and wallet show on the home screen and hide during a game.
            Pan home = Get<Pan>("HomePanel");
            PlayerPanel player = Get<PlayerPanel>();
            // Set even when HomePanel is missing; only the show listener needs a panel.
            Set(player, "_homePan", home);
            if (home != null)
            {
                home.onShow.AddListener(player.DisplayHome);
            }
            _igPans["InGamePanel"].onShow.AddListener(player.Hide);
            Set(player, "_selectorChallenge", Get<Pan>("GameModePanel"));
            Set(player, "_settingsFromPanel", Get<Pan>("SettingsPanel"));
            MiniGameSelector miniGames = Get<MiniGameSelector>();
            // The mini-game selector's Pan is used only when the selector exists.
            if (miniGames != null)
            {
                Set(player, "_selectorMiniGames", miniGames.GetComponent<Pan>());
            }
            SkinSelector skins = Get<SkinSelector>();
            if (skins != null)
            {
                // The skin selector opens the skin-only gift panel built in BuildIgGift.
                Set(skins, "_giftPan", _igPans["GiftOnlySkinPanel"]);
            }

            MainManager main = Get<MainManager>();
            if (main != null)
            {
                Set(main, "_doubleCoinsPan", _igPans["DoubleCoinsPanel"]);
            }
            Pan backMenu = Get<Pan>("ClassicPanel");
            // The end level screen returns to the classic panel, the same panel used below as the
            // back menu for non-arcade managers.
            Set(_igPans["EndLevelPanel"].GetComponent<EndLevel>(), "_levelSelector", backMenu);
            Set(Get<ClassicGameManager>(), "_endLevel", _igPans["EndLevelPanel"]);
            // Every InGameManager under the root, active or not, gets the shared panels only where
            // a field is still empty, so values set elsewhere are kept.
            foreach (InGameManager manager in _root.GetComponentsInChildren<InGameManager>(true))
            {
                IgSetIfNull(manager, "_goodJob", _igPans["GoodJobPanel"]);
                IgSetIfNull(manager, "_gameOver", _igPans["GameOverPanel"]);
                IgSetIfNull(manager, "_pause", _igPans["PausePanel"]);
                IgSetIfNull(manager, "_hint", _igPans["HintPopup"]);
                IgSetIfNull(manager, "_inGame", _igPans["InGamePanel"]);
                // Arcade managers go back to the game mode panel, the others to the classic panel.
                IgSetIfNull(manager, "_backMenu", manager is ArcadeGameManager ? Get<Pan>("GameModePanel") : backMenu);
            }
        }

        static void IgSetIfNull(object target, string field, object value)
        {
            // Looks up a private field declared on InGameManager itself; an unknown name leaves f
            // null and nothing is set.
            FieldInfo f = typeof(InGameManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            // The as-cast makes this Unity's == on objects, so a destroyed object counts as empty,
            // as does a field holding something that is not a UnityEngine.Object.
            if (f != null && f.GetValue(target) as UnityEngine.Object == null)
            {
                f.SetValue(target, value);
            }
        }

        static RectTransform IgRect(string name, Transform parent, bool active = true)
        {
            // A null parent falls back to _igUi; adding RectTransform turns the object's transform
            // into a rect transform.
            return Make(name, parent != null ? parent : _igUi, active).AddComponent<RectTransform>();
        }

        static T IgUi<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return IgRect(name, parent, active).gameObject.AddComponent<T>();
        }

        static Text IgText(string name, Transform parent, string text)
        {
            Text label = IgUi<Text>(name, parent);
            label.text = text;
            return label;
        }

        // A panel, hidden until the game shows it.
        static Pan IgPan(string name, Transform parent)
        {
            Pan pan = IgUi<Pan>(name, parent, false);
            // A later panel with the same name replaces this one in _igPans.
            _igPans[name] = pan;
            return pan;
        }

        // A mask's blank art: a placeholder texture, and the material its renderer draws with.
        static void MaskArt(MyMask mask)
        {
            // A 1x1 RGB24 texture with no mip chain.
            Set(mask, "_texture", new Texture2D(1, 1, TextureFormat.RGB24, false, false));
            mask.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("UI/Default"));
        }

        static AdvancedButton IgButton(string name, Transform parent, UnityAction onClick)
        {
            RectTransform rect = IgRect(name, parent);
            rect.gameObject.AddComponent<Image>();
            AdvancedButton button = rect.gameObject.AddComponent<AdvancedButton>();
            // Each button gets its own empty click sound.
            button.clipSound = new RefAudioClip();
            // A null onClick leaves the button without a listener.
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        static UnityEvent IgEvent(UnityAction action)
        {
            UnityEvent e = new UnityEvent();
            e.AddListener(action);
            return e;
        }

        static AnimConfig IgAnim(float duration, float[] start, float[] target)
        {
            // The config is sized by start's length; in this file 1-value configs drive fades and
            // 2-value ones drive scales.
            AnimConfig config = new AnimConfig(start.Length);
            config.Set(duration, 0f, new CurveAnim());
            config.OverrideStartAndTarget(start, target);
            return config;
        }

        static GenericScale IgScale(GameObject go, float duration)
        {
            // An AnimComponentUI already on the object is reused, so the scale shares it.
            AnimComponentUI anim = go.GetComponent<AnimComponentUI>() ?? go.AddComponent<AnimComponentUI>();
            GenericScale scale = go.AddComponent<GenericScale>();
            Set(scale, "_anim", anim);
            // The scale does not start by itself; it runs from 1.2 to 1 over the given duration.
            Set(scale, "_autoStart", false);
            Set(scale, "_scale", IgAnim(duration, new[] { 1.2f, 1.2f }, new[] { 1f, 1f }));
            return scale;
        }

        static AppearanceAnim IgAppear(string name, Transform parent)
        {
            return IgAppear(IgRect(name, parent).gameObject);
        }

        static AppearanceAnim IgAppear(GameObject go)
        {
            AppearanceAnim appear = go.AddComponent<AppearanceAnim>();
            // Appears by scaling from 0 to 1 over 0.2 seconds, with an empty event.
            Set(appear, "_scale", IgAnim(0.2f, new[] { 0f, 0f }, new[] { 1f, 1f }));
            Set(appear, "_event", new UnityEvent());
            return appear;
        }

        // A piece of the player panel that slides in from the top, with its button if it has one.
        static ArriveAnim IgArrive(string name, Transform parent, string button = null, UnityAction onClick = null)
        {
            // Made inactive; callers switch on the pieces that should show when their parent bar
            // does.
            RectTransform rect = IgRect(name, parent, false);
            ArriveAnim arrive = rect.gameObject.AddComponent<ArriveAnim>();
            Set(arrive, "_rectTransform", rect);
            Set(arrive, "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            // Slides in from Vector2.up over 0.3 seconds on a linear curve.
            Set(arrive, "_fromDirection", Vector2.up);
            Set(arrive, "_duration", 0.3f);
            Set(arrive, "_onStart", new UnityEvent());
            Set(arrive, "_onEnd", new UnityEvent());
            if (button != null)
            {
                IgButton(button, rect, onClick);
            }
            return arrive;
        }
    }
}
