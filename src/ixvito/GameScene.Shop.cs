/*
 * The shop part of the scene: the skin library and configuration, the skin selector (a tab per life,
 * the grid of skin buttons, the mystery bubble and the restore button), the skin notification, and
 * the discovery rocket with its chest. Panels are built inactive and moved under the menus' canvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CustomAnim;
using CustomTools;
using MemoryManagement;
using MyCollection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ixvito
{
    public static partial class GameScene
    {
        /// <summary>
        /// Root of the shop's panels, shared by BuildShop and WireShop. It holds the skin selector,
        /// the discovery and chest pans and the discovery timer. BuildShop must run first, because
        /// WireShop reparents this root under the menus' canvas and looks up children in it by
        /// name.
        /// </summary>
        static Transform _shopPanels;
        /// <summary>
        /// Set by BuildSkinSelector and read afterwards by the skin notification and by WireShop,
        /// which hands its Pan to the player panel.
        /// </summary>
        static SkinSelector _shopSelector;
        /// <summary>
        /// Built in BuildDiscovery, but its wallet fields are filled only in WireShop, once the
        /// wallet texts can be found.
        /// </summary>
        static ChestPanel _shopChest;
        /// <summary>
        /// The skin button template, kept so WireShop can make a pool of it. The selector holds the
        /// same object as its _model.
        /// </summary>
        static UiSkinButton _shopSkinButton;

        // Payment of each skin but the coin ones: type and price category.
        static readonly Dictionary<ESkinName, EPaymentType> _shopPayments = new Dictionary<ESkinName, EPaymentType>
        {
            { ESkinName.Dragon, EPaymentType.Crystals }, { ESkinName.Unicorn, EPaymentType.Crystals },
            { ESkinName.Cat, EPaymentType.Video }, { ESkinName.Panda, EPaymentType.Video },
            { ESkinName.Mummy, EPaymentType.ChallengeLocked }, { ESkinName.Vampire, EPaymentType.ChallengeLocked },
            { ESkinName.Pig, EPaymentType.MiniGameLocked }, { ESkinName.Dog, EPaymentType.MiniGameLocked },
            { ESkinName.Astro, EPaymentType.DiscoveryLocked }, { ESkinName.Astronot, EPaymentType.DiscoveryLocked },
            { ESkinName.Adventurer, EPaymentType.DiscoveryLocked }, { ESkinName.Amphibian, EPaymentType.DiscoveryLocked },
            { ESkinName.Mech, EPaymentType.DiscoveryLocked },
        };

        /// <summary>
        /// Builds every shop object in a fixed order. First come the skin config and library, with
        /// one pool entry per skin. Then the bubble pool and the shop with its in-app reference.
        /// Last come the panels root, the selector, the discovery and the skin notification. The
        /// notification reads _shopSelector, so BuildSkinSelector must run before it.
        /// </summary>
        static partial void BuildShop()
        {
            // Parent of the templates the pools copy: the skin renderers, the UI bubble and the
            // skin button model. It gets the same false flag ShopRect passes for its inactive
            // panels.
            GameObject prefabs = Make("ShopPrefabs", null, false);
            GameObject skins = Make("Skins", null);
            SkinConfig config = skins.AddComponent<SkinConfig>();
            Set(config, "_usePlayerPref", true);
            // One entry for each of the four lives that the materials and tabs loop over, all
            // starting at None.
            Set(config, "_skinNameFromLife", new List<ESkinName> { ESkinName.None, ESkinName.None, ESkinName.None, ESkinName.None });
            skins.AddComponent<SkinProgression>();

            SkinLibrary library = skins.AddComponent<SkinLibrary>();
            List<Material> materials = new List<Material>();
            // The loop variable only counts. Each of the four lives gets its own material on the
            // UI default shader.
            for (int life = 1; life <= 4; life++)
                materials.Add(new Material(Shader.Find("UI/Default")));
            Set(library, "_uiMaterialByLife", materials);
            List<SkinEntry> entries = new List<SkinEntry>();
            // Counts coin skins in enum order, so their price categories cycle through 0 to 4.
            int coinSkins = 0;
            // Every ESkinName except None gets a skin. A name missing from _shopPayments falls
            // back to Coins.
            foreach (ESkinName name in Enum.GetValues(typeof(ESkinName)))
            {
                if (name == ESkinName.None)
                    continue;
                EPaymentType type;
                if (!_shopPayments.TryGetValue(name, out type))
                    type = EPaymentType.Coins;
                SkinPayment payment = new SkinPayment();
                Set(payment, "_paymentType", type);
                // Post-increment means the first coin skin gets category 0, the fifth gets 4 and
                // the sixth gets 0 again. Video and Crystals skins take 0, and every locked type
                // takes 5.
                Set(payment, "_priceCategory", type == EPaymentType.Coins ? coinSkins++ % 5 : type == EPaymentType.Video || type == EPaymentType.Crystals ? 0 : 5);
                MyRenderer renderer = Add<MyRenderer>("Skin" + name, prefabs.transform);
                Set(renderer, "_texture", new Texture2D(4, 4, TextureFormat.RGB24, false, true));
                Skin skin = renderer.gameObject.AddComponent<Skin>();
                Set(skin, "_skinName", name);
                Set(skin, "_anchor", ESkinAnchor.Eyes);
                Set(skin, "_depth", ESkinDepth.Front);
                Set(skin, "_payment", payment);
                Set(skin, "_renderer", renderer);
                // Each skin becomes a pool entry with its Skin component as the prefab. The
                // library receives them in enum order, without None.
                SkinEntry entry = ScriptableObject.CreateInstance<SkinEntry>();
                entry.Prefab = skin;
                entry.ManualAllocation = true;
                entry.ExpandPoolSize = 4;
                entries.Add(entry);
            }
            Set(library, "_skinEntries", entries);

            UnityPoolEntry bubbleEntry = ScriptableObject.CreateInstance<UnityPoolEntry>();
            // The bubble template sits under the templates' root like the skins.
            bubbleEntry.Prefab = ShopBubble("UiBubble", prefabs.transform);
            bubbleEntry.ManualAllocation = true;
            Set(skins.AddComponent<UiBubbleLibrary>(), "_entry", bubbleEntry);

            InAppRef mistery = new InAppRef();
            // This identifier must match the one BuildPlugin adds to the plugin's listInApp, or
            // the shop's mystery bubble has no product to refer to.
            Set(mistery, "_identifier", "MisteryBubble");
            Set(skins.AddComponent<Shop>(), "_misteryBubble", mistery);

            // Created at the scene root and active. Its child pans are inactive, and WireShop
            // moves it under the canvas.
            _shopPanels = ShopRect("ShopPanels", null).transform;
            // Both builders parent their pans to _shopPanels, so they must come after it is made.
            BuildSkinSelector(prefabs.transform);
            BuildDiscovery();

            NotifSkin notif = Add<NotifSkin>("NotifSkin", null);
            // The badge is named SkinNotif because WireShop finds it by that name under the
            // notification and moves it onto the TopSkins button.
            GameObject badge = Make("SkinNotif", notif.transform, false);
            Set(notif, "_notif", badge);
            Set(notif, "_skinSelector", _shopSelector);
        }

        /// <summary>
        /// Builds the inactive skin selector pan. It gets its back handling, one tab per life with
        /// a select button, the scrolling grid, the skin button template and the mystery pack. The
        /// payment specs are filled through reflection because their list and type are private to
        /// SkinSelector.
        /// </summary>
        static void BuildSkinSelector(Transform prefabs)
        {
            RectTransform pan = ShopRect("SkinSelectorPan", _shopPanels, false);
            Pan skinPan = pan.gameObject.AddComponent<Pan>();
            SkinSelector selector = _shopSelector = pan.gameObject.AddComponent<SkinSelector>();
            // Shared by the hardware back handler and SkinBackButton. PlayerPanel.instance is read
            // when back is pressed, not while the scene is built.
            UnityAction onBack = () =>
            {
                selector.OnBack();
                PlayerPanel.instance.DisplaySkinSelectorConfig();
            };
            BackButton back = pan.gameObject.AddComponent<BackButton>();
            back.hideOnBack = false;
            back.onBack.AddListener(onBack);
            // Init runs on every show of the pan, not once.
            skinPan.onShow.AddListener(selector.Init);
            ShopButton("SkinBackButton", pan, onBack);

            Set(selector, "_selectedTabSprite", new Sprite());
            Set(selector, "_unselectedTabSprite", new Sprite());
            Set(selector, "_columns", 3);
            Set(selector, "_delay", 0.5f);
            Set(selector, "_onBuySound", new RefAudioClip());
            Set(selector, "_cantBuySound", new RefAudioClip());
            Set(selector, "_selectionSound", new RefAudioClip());
            Set(selector, "_skinSelectorPan", skinPan);
            // Fills the selector's own private list in place. It has to exist once AddComponent
            // returns, or GetValue yields null and the Add below throws.
            IList specs = (IList)typeof(SkinSelector).GetField("_paymentSpecs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(selector);
            // PaymentSpecs is non-public, so CreateInstance below passes true to reach a
            // non-public constructor.
            Type specType = typeof(SkinSelector).GetNestedType("PaymentSpecs", System.Reflection.BindingFlags.NonPublic);
            // Rows are picked by the enum's integer value, so row i prices the payment type whose
            // value is i. The enum must not have a value beyond 5, or the lookup throws. Types
            // with no prices get an empty list.
            int[][] prices = { new[] { 10, 20, 50, 100, 200 }, new[] { 3 }, new int[0], new int[0], new int[0], new[] { 5 } };
            // One spec per payment type, with Order equal to its integer value.
            foreach (EPaymentType type in Enum.GetValues(typeof(EPaymentType)))
            {
                object spec = Activator.CreateInstance(specType, true);
                specType.GetField("Type").SetValue(spec, type);
                specType.GetField("Order").SetValue(spec, (int)type);
                specType.GetField("PricePerCategory").SetValue(spec, new List<int>(prices[(int)type]));
                specs.Add(spec);
            }

            List<SkinTab> tabs = new List<SkinTab>();
            for (int life = 1; life <= 4; life++)
            {
                SkinTab tab = ShopUi<SkinTab>("SkinTab" + life, pan);
                Set(tab, "_baseBubble", ShopRect("BaseBubble", tab.transform));
                Set(tab, "_background", tab.gameObject.AddComponent<Image>());
                Set(tab, "_filter", Make("Filter", tab.transform));
                Set(tab, "_misteryBubble", Make("MisteryBubble", tab.transform, false));
                // A copy per iteration, so each button selects its own life. Capturing the for
                // variable would send 5 from all four buttons, its value after the loop.
                int tabLife = life;
                ShopButton("SkinTabButton" + life, tab.transform, () => selector.SetCurrentSelection(tabLife));
                tabs.Add(tab);
            }
            Set(selector, "_tabs", tabs);

            ScrollRect scroll = ShopUi<ScrollRect>("SkinScroll", pan);
            // The content sits under a Viewport inside the scroll, and the grid sizer lays the
            // skin buttons out in it.
            RectTransform content = ShopRect("Content", ShopRect("Viewport", scroll.transform));
            GridSizer grid = scroll.gameObject.AddComponent<GridSizer>();
            Set(grid, "_enable", true);
            Set(grid, "_content", content);
            Set(selector, "_grid", grid);
            Set(selector, "_scroll", scroll);

            UiSkinButton model = ShopUi<UiSkinButton>("SkinButton", prefabs);
            model.gameObject.AddComponent<GenericButtonAnim>();
            CustomButton button = model.gameObject.AddComponent<CustomButton>();
            // All four scale configs last 0.1 seconds and start at 1. The two Up ones end at 0.9
            // and the two Down ones end at 1.
            foreach (string anim in new[] { "_xUpScale", "_yUpScale", "_xDownScale", "_yDownScale" })
                Set(model.GetComponent<GenericButtonAnim>(), anim, ShopAnim(0.1f, 1f, anim.Contains("Up") ? 0.9f : 1f));
            Set(model, "_lockedColor", Color.gray);
            Set(model, "_unlockedColor", Color.white);
            Set(model, "_coinsSprite", new Sprite());
            Set(model, "_videoSprite", new Sprite());
            Set(model, "_crystalSprite", new Sprite());
            Set(model, "_button", button);
            Set(model, "_bubbleRoot", ShopRect("BubbleRoot", model.transform));
            Set(model, "_viewSelected", Make("Selected", model.transform));
            Set(model, "_viewLocked", Make("Locked", model.transform));
            GameObject price = Make("Price", model.transform);
            Set(model, "_viewPrice", price);
            Set(model, "_viewUnlocked", Make("Unlocked", model.transform));
            Set(model, "_price", ShopUi<CustomCount>("PriceText", price.transform));
            Set(model, "_moneyIcon", ShopUi<Image>("MoneyIcon", price.transform));
            Set(model, "_new", Make("New", model.transform));
            // One object serves as both the selector's model and the template WireShop pools.
            Set(selector, "_model", _shopSkinButton = model);

            MisteryPack pack = ShopUi<MisteryPack>("MisteryPack", pan);
            // No listener here; the MisteryPack gets the button through its _button field.
            Set(pack, "_button", ShopButton("MisteryBubbleButton", pack.transform, null));
            GameObject buyView = Make("BuyView", pack.transform);
            GameObject unlockedView = Make("UnlockedView", pack.transform);
            Set(pack, "_buyView", buyView);
            Set(pack, "_unlockedView", unlockedView);
            // SelectedView, the button text and the removal and price texts are nested under the
            // view they belong to, so they show and hide with it.
            Set(pack, "_selectedView", Make("SelectedView", unlockedView.transform));
            Set(pack, "_buttonText", ShopUi<Text>("MisteryButtonText", unlockedView.transform));
            Set(pack, "_removeAdsText", ShopUi<Text>("RemoveAdsText", buyView.transform));
            Set(pack, "_priceText", ShopUi<Text>("MisteryPriceText", buyView.transform));
            Set(pack, "_equipText", new TranslatedString("equip"));
            Set(pack, "_unequipText", new TranslatedString("unequip"));
            Set(pack, "_removeAdsTemplate", new TranslatedString("remove_ads"));
            Set(pack, "_bubble", ShopBubble("MisteryBubble", pack.transform));
            Set(pack, "_body", new Texture2D(4, 4, TextureFormat.RGB24, false, true));
            Set(selector, "_misteryPack", pack);
        }

        /// <summary>
        /// Builds the inactive discovery pan and its DiscoveryManager, which is created at the
        /// scene root. It wires the rocket with its fire animation, the bubble boxes, the donation
        /// dialogs and popup, and the chest pan. It also sets the treasure tables and the timer
        /// shown on the player panel.
        /// </summary>
        static void BuildDiscovery()
        {
            RectTransform pan = ShopRect("DiscoveryPan", _shopPanels, false);
            Pan discoveryPan = pan.gameObject.AddComponent<Pan>();
            DiscoveryManager discovery = Add<DiscoveryManager>("DiscoveryManager", null);
            discoveryPan.onShow.AddListener(discovery.Init);
            // Like the skin selector's back action. It is shared by the hardware back handler and
            // DiscoveryBackButton, and it reads PlayerPanel.instance when pressed.
            UnityAction onBack = () =>
            {
                discovery.OnBack();
                PlayerPanel.instance.DisplayDiscoveryConfig();
            };
            BackButton back = pan.gameObject.AddComponent<BackButton>();
            back.hideOnBack = false;
            back.onBack.AddListener(onBack);
            ShopButton("DiscoveryBackButton", pan, onBack);

            Set(discovery, "_basePrice", 10);
            Set(discovery, "_stepPrice", 10);
            Set(discovery, "_littleDonationAmount", 2);
            Set(discovery, "_bigDonationAmount", 5);
            Set(discovery, "_rocketTravelTimeInSecs", 3);
            Set(discovery, "_discoveryPan", discoveryPan);
            // No listener here; the manager gets the button through _button.
            AdvancedButton button = ShopButton("RocketButton", pan, null);
            Set(discovery, "_button", button);
            Set(discovery, "_buttonImage", button.gameObject.AddComponent<Image>());
            Set(discovery, "_chingMaterial", new Material(Shader.Find("UI/Default")));
            Set(discovery, "_defaultMaterial", new Material(Shader.Find("UI/Default")));
            Set(discovery, "_buttonText", ShopUi<Text>("RocketButtonText", button.transform));

            RocketAnim rocket = ShopUi<RocketAnim>("Rocket", pan);
            RectTransform rocketBox = ShopRect("RocketBubbleBox", rocket.transform);
            Set(rocket, "_launchDurationX", 1f);
            Set(rocket, "_launchDurationY", 2f);
            Set(rocket, "_xMoveRatio", 0.05f);
            Set(rocket, "_xLaunchCurve", "default");
            Set(rocket, "_yLaunchCurve", "default");
            Set(rocket, "_returnDurationY", 1f);
            Set(rocket, "_yReturnCurve", "default");
            Set(rocket, "_rocketTransform", rocket.GetComponent<RectTransform>());
            Set(rocket, "_anim", rocket.gameObject.AddComponent<AnimComponentUI>());
            // Created inactive, and given a RectTransform so it can sit in the UI.
            GameObject fire = Make("Fire", rocket.transform, false);
            fire.AddComponent<RectTransform>();
            SpriteAnim fireAnim = fire.AddComponent<SpriteAnim>();
            SpriteAnimList fireList = ScriptableObject.CreateInstance<SpriteAnimList>();
            SpriteAnimConfig fireSprite = ScriptableObject.CreateInstance<SpriteAnimConfig>();
            fireSprite.Sprite = new Sprite();
            Set(fireList, "_duration", 0.3f);
            Set(fireList, "_spriteList", new List<SpriteAnimConfig> { fireSprite });
            // The list's duration and sprites are set before SetAnim receives it.
            fireAnim.SetAnim(fireList);
            Set(rocket, "_fire", fire);
            Set(rocket, "_fireAnim", fireAnim);
            Set(rocket, "_fireScale", fire.AddComponent<AnimComponent2D>());
            // Size 2 gives two channels, each going from 1 to 1.2 over 0.3 seconds.
            Set(rocket, "_fireConfig", ShopAnim(0.3f, 1f, 1.2f, 2));
            Set(discovery, "_rocket", rocket);

            RectTransform outside = ShopRect("OutsideBubbleBox", pan);
            Set(discovery, "_outsideBubbleBox", outside);
            Set(discovery, "_rocketBubbleBox", rocketBox);
            Set(discovery, "_leftBubble", ShopBubble("LeftBubble", outside));
            Set(discovery, "_rightBubble", ShopBubble("RightBubble", outside));

            GameObject donationLeft = Make("DonationLeftDialog", pan);
            Set(discovery, "_donationLeftDialog", donationLeft);
            GameObject progress = Make("ProgressDialog", pan);
            Set(discovery, "_progressDialog", progress);
            Set(discovery, "_progressTexts", new List<Text> { ShopUi<Text>("ProgressText", progress.transform) });
            Set(discovery, "_progressSlider", ShopUi<Slider>("ProgressSlider", progress.transform));
            Set(discovery, "_coinProgressImage", ShopUi<Image>("CoinProgress", progress.transform));
            Set(discovery, "_rocketDetroyedEffect", ShopUi<Image>("RocketDamage", rocket.transform));
            Set(discovery, "_donationEnableSprite", new Sprite());
            Set(discovery, "_donationDisableSprite", new Sprite());
            GameObject timer = Make("TimerDialog", pan, false);
            Set(discovery, "_timerDialog", timer);
            Set(discovery, "_timerText", ShopUi<Text>("RocketTimerText", timer.transform));
            foreach (string sound in new[] { "_donationEnableSound", "_donationDisableSound", "_rocketLaunchSound", "_rocketReturnSound", "_amstrongSound" })
                Set(discovery, sound, new RefAudioClip());
            Set(discovery, "_donateString", new TranslatedString("donate"));
            Set(discovery, "_launchString", new TranslatedString("launch"));
            Set(discovery, "_collectString", new TranslatedString("collect"));
            Set(discovery, "_notifString", new TranslatedString("rocket_back"));

            // The popup starts inactive. Its close button deactivates the GameObject directly
            // rather than going through the Pan.
            RectTransform popup = ShopRect("DonationPopup", pan, false);
            Set(discovery, "_donationPopup", popup.gameObject.AddComponent<Pan>());
            popup.gameObject.AddComponent<BackButton>();
            ShopButton("DonationCloseButton", popup, () => popup.gameObject.SetActive(false));
            Set(discovery, "_littleDonationText", ShopUi<CustomCount>("LittleDonationText", donationLeft.transform));
            Set(discovery, "_bigDonationText", ShopUi<CustomCount>("BigDonationText", donationLeft.transform));
            // The names and actions are matched by index. Field names are built from them: Little
            // gives _littleDonationButton and _littleDonationBackground, and Max gives
            // _maxDonationButton. A rename must keep this pattern.
            string[] donations = { "Little", "Big", "Max" };
            UnityAction[] actions = { discovery.OnLittleDonation, discovery.OnBigDonation, discovery.OnMaxDonation };
            for (int i = 0; i < 3; i++)
            {
                AdvancedButton donate = ShopButton(donations[i] + "DonationButton", popup, actions[i]);
                Set(discovery, "_" + donations[i].ToLower() + "DonationButton", donate);
                Set(discovery, "_" + donations[i].ToLower() + "DonationBackground", donate.gameObject.AddComponent<Image>());
            }

            Set(discovery, "_treasure", Make("Treasure", pan, false));
            RectTransform chestPan = ShopRect("ChestPan", _shopPanels, false);
            // The Pan is added before BuildChest, which reads it with GetComponent.
            Set(discovery, "_chestPan", chestPan.gameObject.AddComponent<Pan>());
            _shopChest = BuildChest(chestPan);
            Set(discovery, "_chestPanel", _shopChest);

            // The first chest holds 20 coins, 2 crystals and the Astronot skin. Astronot is one of
            // the DiscoveryLocked skins in _shopPayments.
            Set(discovery, "_firstChestContaining", new List<DiscoveryObject> { ShopTreasure("coins", 20, 0), ShopTreasure("crystals", 0, 2), ShopSkinTreasure(ESkinName.Astronot) });
            Set(discovery, "_chestCountRange", new Vector2i(3, 5));
            Set(discovery, "_percentCoinsRange", new Vector2(0.5f, 1f));
            // The three rates add up to 1.
            Set(discovery, "_crystalRates", new List<float> { 0.5f, 0.3f, 0.2f });
            Set(discovery, "_crystalModel", ShopTreasure("crystals", 0, 0));
            Set(discovery, "_coinsModel", ShopTreasure("coins", 0, 0));
            Set(discovery, "_junkModels", new List<DiscoveryObject> { ShopTreasure("Old boot", 0, 0), ShopTreasure("Moon rock", 0, 0) });

            // The timer is created under _shopPanels and then found by name to hold its text.
            // WireShop finds it by the same name to move it onto TopDiscovery.
            Set(ShopUi<DiscoveryTimer>("DiscoveryTimer", _shopPanels), "_timer", ShopUi<Text>("DiscoveryTimerText", _shopPanels.Find("DiscoveryTimer")));
        }

        /// <summary>
        /// Fills a ChestPanel on a pan that must already carry a Pan. Several parts are created by
        /// field name and then looked up with Find, so the fade loop must run before those lookups.
        /// </summary>
        static ChestPanel BuildChest(RectTransform pan)
        {
            ChestPanel chest = pan.gameObject.AddComponent<ChestPanel>();
            Set(chest, "_chestPan", pan.GetComponent<Pan>());
            // The appear configs grow from 0 to 1 over 0.3 seconds, and the hide configs below
            // shrink from 1 to 0.
            foreach (string config in new[] { "_closeChestAppearConfig", "_openChestAppearConfig", "_giftAppearConfig", "_haloAppearConfig" })
                Set(chest, config, ShopAnim(0.3f, 0f, 1f));
            Set(chest, "_closeChestHideConfig", ShopAnim(0.3f, 1f, 0f));
            Set(chest, "_openChestHideConfig", ShopAnim(0.3f, 1f, 0f));
            // Each fade object is named after its field without the underscore, so _gift becomes
            // gift. The Find calls below depend on these names.
            foreach (string fade in new[] { "_openChest", "_closeChest", "_gift", "_halo", "_leftTextFade", "_nameTextFade", "_value" })
                Set(chest, fade, ShopUi<FadeAnim>(fade.Substring(1), pan));
            Set(chest, "_filter", ShopButton("ChestButton", pan, null));
            Set(chest, "_giftImage", ShopUi<Image>("GiftImage", pan.Find("gift")));
            Set(chest, "_leftText", ShopUi<Text>("ChestLeftText", pan.Find("leftTextFade")));
            Set(chest, "_nameText", ShopUi<Text>("ChestNameText", pan.Find("nameTextFade")));
            Set(chest, "_bubble", ShopBubble("ChestBubble", pan.Find("gift")));
            Transform value = pan.Find("value");
            Text count = ShopUi<Text>("ChestValueText", value);
            Set(chest, "_valueCount", count);
            Set(chest, "_valueOutline", count.gameObject.AddComponent<Outline>());
            Set(chest, "_valueImage", ShopUi<Image>("ChestValueImage", value));
            Set(chest, "_coinSprite", new Sprite());
            Set(chest, "_crystalSprite", new Sprite());
            Set(chest, "_coinColor", Color.yellow);
            Set(chest, "_crystalColor", Color.cyan);
            Set(chest, "_openBoxSound", new RefAudioClip());
            Set(chest, "_alleluiaSound", new RefAudioClip());
            Set(chest, "_leftString", new TranslatedString("chest_left"));
            return chest;
        }

        /// <summary>
        /// GetUninitializedObject runs no constructor or field initializer. Every field not set
        /// here stays at its default, for example IsSkin false and Skin at the enum's zero value.
        /// </summary>
        static DiscoveryObject ShopTreasure(string name, int coins, int crystals)
        {
            DiscoveryObject treasure = (DiscoveryObject)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(DiscoveryObject));
            treasure.Sprite = new Sprite();
            treasure.Materials = new List<Material>();
            treasure.Name = new TranslatedString(name);
            treasure.CoinsPrice = coins;
            treasure.CrystalPrice = crystals;
            return treasure;
        }

        static DiscoveryObject ShopSkinTreasure(ESkinName skin)
        {
            // The name is the enum's name, so Astronot gives the name Astronot.
            DiscoveryObject treasure = ShopTreasure(skin.ToString(), 0, 0);
            treasure.IsSkin = true;
            treasure.Skin = skin;
            return treasure;
        }

        /// <summary>
        /// Adds a RectTransform to the made object so it can sit in the UI. The active flag goes on
        /// to Make.
        /// </summary>
        static RectTransform ShopRect(string name, Transform parent, bool active = true)
        {
            return Make(name, parent, active).AddComponent<RectTransform>();
        }

        /// <summary>
        /// Every UI part gets a RectTransform first, then the requested component.
        /// </summary>
        static T ShopUi<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return ShopRect(name, parent, active).gameObject.AddComponent<T>();
        }

        /// <summary>
        /// A null onClick adds no listener. Callers keep the returned button and wire it, or hand
        /// it to a component, themselves.
        /// </summary>
        static AdvancedButton ShopButton(string name, Transform parent, UnityAction onClick)
        {
            AdvancedButton button = ShopUi<AdvancedButton>(name, parent);
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Fills every channel with the same start and target. For example, ShopAnim(0.3f, 1f,
        /// 1.2f, 2) gives start {1, 1} and target {1.2, 1.2}, set to last 0.3 seconds with a new
        /// CurveAnim.
        /// </summary>
        static AnimConfig ShopAnim(float duration, float from, float to, int size = 1)
        {
            AnimConfig config = ScriptableObject.CreateInstance<AnimConfig>();
            config.Init(size);
            for (int i = 0; i < size; i++)
            {
                config.start[i] = from;
                config.target[i] = to;
            }
            config.Set(duration, 0f, new CurveAnim());
            return config;
        }

        /// <summary>
        /// Builds a bubble with three anchors under the root. Eyes, eyebrows and blink go under the
        /// eyes anchor, and the skin's RawImage goes under the out anchor. The UI bubble template,
        /// the mystery pack, the discovery bubbles and the chest all use it.
        /// </summary>
        static UiBubble ShopBubble(string name, Transform parent)
        {
            RectTransform root = ShopRect(name, parent);
            UiBubble bubble = root.gameObject.AddComponent<UiBubble>();
            RectTransform body = ShopRect("BodyAnchor", root);
            RectTransform eyes = ShopRect("EyesAnchor", root);
            RectTransform outside = ShopRect("OutAnchor", root);
            UiSkin skin = ShopUi<UiSkin>("Skin", outside);
            Set(skin, "_image", skin.gameObject.AddComponent<RawImage>());
            Set(bubble, "_bodyAnchor", body);
            Set(bubble, "_body", ShopUi<RawImage>("Body", body));
            Set(bubble, "_eyesAnchor", eyes);
            Set(bubble, "_eyes", ShopUi<RawImage>("Eyes", eyes));
            Set(bubble, "_eyebrows", ShopUi<RawImage>("Eyebrows", eyes));
            Set(bubble, "_blink", ShopUi<RawImage>("Blink", eyes));
            Set(bubble, "_outAnchor", outside);
            Set(bubble, "_skin", skin);
            Set(bubble, "_rectTransform", root);
            return bubble;
        }

        /// <summary>
        /// Runs after BuildShop and links the shop to objects found in the scene. It moves the
        /// panels under the canvas and the badge and timer onto the player panel's buttons. It also
        /// fills the chest's wallets and the restore button, names a pool of grid buttons, and
        /// gives the player panel the two pans.
        /// </summary>
        static partial void WireShop()
        {
            Canvas canvas = Get<Canvas>("Canvas");
            // Without a canvas the panels stay at the scene root.
            if (canvas != null)
                _shopPanels.SetParent(canvas.transform, false);

            // The skin notification and the rocket's timer show on the buttons of the player panel.
            ArriveAnim topSkins = Get<ArriveAnim>("TopSkins");
            if (topSkins != null)
                Get<NotifSkin>().transform.Find("SkinNotif").SetParent(topSkins.transform, false);
            ArriveAnim topDiscovery = Get<ArriveAnim>("TopDiscovery");
            if (topDiscovery != null)
                _shopPanels.Find("DiscoveryTimer").SetParent(topDiscovery.transform, false);
            Set(_shopChest, "_walletCoins", Get<WalletCoinsText>());
            Set(_shopChest, "_walletCrystals", Get<WalletCrystalText>());

            Button restore = Get<Button>("RestoreButton");
            if (restore != null)
                restore.onClick.AddListener(() => Shop.instance.RestorePurchase());

            // The grid's buttons are made ahead, each named by its place in the grid (SkinButton0 is
            // the first), so that a click can name the one it means.
            UnityPoolTable table = Get<UnityPoolTable>();
            if (table != null)
            {
                // One button for each ESkinName value, as EnumHelper counts them, so the grid
                // never needs more than the pool starts with.
                int count = EnumHelper.CountOf<ESkinName>();
                UnityPool pool = table.AddPool(_shopSkinButton, (uint)count);
                List<UnityPoolObject> buttons = new List<UnityPoolObject>();
                for (int i = 0; i < count; i++)
                {
                    // All buttons are taken before any is released, so each GetFreeResource
                    // returns a different object. With a count of 3 they are named SkinButton0,
                    // SkinButton1 and SkinButton2.
                    buttons.Add(pool.GetFreeResource());
                    buttons[i].name = "SkinButton" + i;
                }
                foreach (UnityPoolObject button in buttons)
                    button.Release();
            }

            PlayerPanel player = Get<PlayerPanel>();
            if (player != null)
            {
                Set(player, "_skinPan", _shopSelector.GetComponent<Pan>());
                // Found by the name BuildDiscovery gave the pan.
                Set(player, "_discoveryPan", Get<Pan>("DiscoveryPan"));
            }
        }
    }
}
