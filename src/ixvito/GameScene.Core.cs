/*
 * Core area of the scene: the in-game world (camera, board, level, engine, tokens, bubble views and
 * their pools) and the managers the play needs (modes, loader, input, animation, score, sound, text,
 * saved preferences, rewards, arcade generation). The camera sees one world unit per screen pixel,
 * so board cells are whole numbers of units. Each pooled view is an inactive prefab whose parts
 * (renderers, anims, particles) are children made by Part, as the prefab holds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CustomAnim;
using CustomTools;
using MemoryManagement;
using MyCollection;
using UnityEngine;

namespace ixvito
{
    public static partial class GameScene
    {
        /// <summary>
        /// Inactive holder for every pool prefab; it is set at the top of BuildWorld, so Pool must
        /// not run before that.
        /// </summary>
        static Transform _corePrefabs;

        // The in-game world that the game and the level tools share: camera, board, specs, level, engine,
        // pools, tokens, bubble and state libraries, input and loader.
        static GameLevel BuildWorld(Transform core)
        {
            // Made inactive, so each prefab Pool puts under it stays inactive in the scene and
            // serves only as a copy source; this must come before the first Pool call below.
            _corePrefabs = Make("CorePrefabs", core, false).transform;

            Camera cam = Add<Camera>("MainCamera", core);
            cam.gameObject.tag = "MainCamera";
            // Half the screen height in units gives one unit per pixel: on a 1920-pixel-high
            // screen the size is 960, spanning 1920 units.
            cam.orthographicSize = Screen.height * 0.5f;
            cam.transform.position = new Vector3(0f, 0f, -1000f);

            GameBoard board = Add<GameBoard>("GameBoard", core);
            Set(board, "_topPaddingRatio", 0.2f);
            Set(board, "_botPaddingRatio", 0.1f);
            Set(board, "_sidePaddingRatio", 0.05f);
            GameSpecs specs = Add<GameSpecs>("GameSpecs", core);
            Set(specs, "_realTime", true);
            Set(specs, "_splitMove", 10);
            GameLevel level = Add<GameLevel>("GameLevel", core);
            Set(level, "_presentBeforeIntro", new List<EBubbleType> { EBubbleType.Wall, EBubbleType.Treasure, EBubbleType.LBreath, EBubbleType.TBreath, EBubbleType.RBreath, EBubbleType.BBreath });
            Add<GameEngine>("GameEngine", core);
            Add<UnityPoolTable>("Pools", core);
            // The spawner gets the same GameLevel that BuildCore later hands to both game
            // managers.
            Set(Add<InGameBubbleSpawner>("InGameBubbleSpawner", core), "_level", level);
            DepthManager depth = Add<DepthManager>("DepthManager", core);
            Set(depth, "_depthState", -1f);
            Set(depth, "_depthShadow", 10f);
            // TokenDepth is a non-public nested type, so its empty List<TokenDepth> can only be
            // built through reflection with MakeGenericType.
            Set(depth, "_tokenDepth", Activator.CreateInstance(typeof(List<>).MakeGenericType(typeof(DepthManager).GetNestedType("TokenDepth", BindingFlags.NonPublic))));

            List<TokenEntry> tokens = new List<TokenEntry>();
            Type[] tokenViews = { typeof(BubbleToken), typeof(SuperBlastToken), typeof(BubbleTokenBomb), typeof(BubbleTokenHLaser), typeof(BubbleTokenVLaser), typeof(TokenSnow), typeof(TokenMagma) };
            // Each ETokenType value indexes tokenViews, so the enum must run from 0 in the same
            // order with at most seven values; a value of 7 or more throws
            // IndexOutOfRangeException.
            foreach (ETokenType t in Enum.GetValues(typeof(ETokenType)))
            {
                TokenEntry e = ScriptableObject.CreateInstance<TokenEntry>();
                Set(e, "_type", t);
                Set(e, "_scale", 0.4f);
                Set(e, "_poolEntry", Pool(tokenViews[(int)t]));
                tokens.Add(e);
            }
            Set(Add<TokenArray>("TokenArray", core), "_entries", tokens);

            Color[] lifeColors = { new Color(1f, 0.2f, 0.2f), new Color(1f, 0.8f, 0.1f), new Color(0.2f, 0.5f, 1f), new Color(0.2f, 0.9f, 0.3f) };
            List<LibraryEntry> bubbles = new List<LibraryEntry>();
            foreach (EBubbleType t in Enum.GetValues(typeof(EBubbleType)))
            {
                LibraryEntry e = ScriptableObject.CreateInstance<LibraryEntry>();
                List<BubbleConfig> configs = new List<BubbleConfig>();
                for (int life = 1; life <= 4; life++)
                    configs.Add(new BubbleConfig { Color = lifeColors[life - 1], Scale = t == EBubbleType.Blast ? 0.4f + 0.15f * life : 1f });
                Set(e, "_type", t);
                Set(e, "_configListByLife", configs);
                Set(e, "_tokenColor", Color.white);
                Set(e, "_mechanicPart", new MechanicPart());
                foreach (string sound in new[] { "_popSound", "_touchSound", "_showUpSound", "_blockedSound" })
                    Set(e, sound, new LibraryEntry.SoundEntry { Sound = new RefAudioClip() });
                // The view type is found by name, e.g. Blast gives ixvito.BubbleBlast;
                // Assembly.GetType returns null for a missing type and Pool then fails on
                // view.Name, so every EBubbleType needs a matching Bubble class.
                Set(e, "_alivePoolEntry", Pool(typeof(GameScene).Assembly.GetType("ixvito.Bubble" + t)));
                string name = t.ToString();
                // Checked in order: Bomb first, then names ending in Laser, then Blast,
                // SuperBlast, Snow or names ending in Shield; any other type gets no death view
                // and its _deadPoolEntry stays unset.
                Type dead = t == EBubbleType.Bomb ? typeof(BubbleBombDeath) : name.EndsWith("Laser") ? typeof(BubbleLaserDeath)
                    : t == EBubbleType.Blast || t == EBubbleType.SuperBlast || t == EBubbleType.Snow || name.EndsWith("Shield") ? typeof(BubbleBlastDeath) : null;
                if (dead != null)
                    Set(e, "_deadPoolEntry", Pool(dead));
                bubbles.Add(e);
            }
            // Runs after the bubble loop, where the BubbleStone view is made as the pool prefab
            // for EBubbleType.Stone; it gets one 1x1 texture per life 1 to 4.
            List<Texture2D> stoneLooks = new List<Texture2D>();
            for (int life = 1; life <= 4; life++)
                stoneLooks.Add(new Texture2D(1, 1, TextureFormat.RGB24, false, false));
            Set(Get<BubbleStone>(), "_textures", stoneLooks);
            BubbleLibrary library = Add<BubbleLibrary>("BubbleLibrary", core);
            Set(library, "_entries", bubbles);
            Set(library, "_defaultEyes", new Texture2D(1, 1, TextureFormat.RGB24, false, false));
            Set(library, "_hitEyes", new Texture2D(1, 1, TextureFormat.RGB24, false, false));
            Set(library, "_shadowEntry", Pool(typeof(ShadowBubble)));
            Set(library, "_eyesEntry", Pool(typeof(BubbleEyes)));
            Set(library, "_eyebrowEntry", Pool(typeof(BubbleEyebrow)));

            List<StateEntry> states = new List<StateEntry>();
            // Every state gets an entry, but only Frozen gets an effect pool.
            foreach (EBubbleStateType s in Enum.GetValues(typeof(EBubbleStateType)))
            {
                StateEntry e = ScriptableObject.CreateInstance<StateEntry>();
                Set(e, "_state", s);
                if (s == EBubbleStateType.Frozen)
                    Set(e, "_stateEffectEntry", Pool(typeof(FrozenEffect)));
                states.Add(e);
            }
            Set(Add<BubbleStateLibrary>("BubbleStateLibrary", core), "_entries", states);

            InputManager input = Add<InputManager>("InputManager", core);
            Set(input, "_forbiddenInputEntry", Pool(typeof(ForbiddenInputParticle)));
            Add<Loader>("Loader", core);
            return level;
        }

        static partial void BuildCore()
        {
            Transform core = Make("Core", null).transform;
            GameLevel level = BuildWorld(core);
            Add<AnimationManager>("AnimationManager", core);
            CurveManager curves = Add<CurveManager>("CurveManager", core);
            // _curves is private, so the list is read by reflection and extended in place; the
            // linear curve named default is the one that default curve names elsewhere, such as
            // ManualMoveAnim's _curveName and BlackDissolve's curve fields, point to.
            IList curveList = (IList)typeof(CurveManager).GetField("_curves", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(curves);
            // Passing true lets Activator use a non-public constructor of the private nested type.
            object pair = Activator.CreateInstance(typeof(CurveManager).GetNestedType("CurveAnimPair", BindingFlags.NonPublic), true);
            Set(pair, "name", "default");
            Set(pair, "curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            // Added rather than replaced, so curves already in the list stay.
            curveList.Add(pair);

            Add<ComboManager>("ComboManager", core);
            Add<ScoreManager>("ScoreManager", core);
            Add<ParticleCleaner>("ParticleCleaner", core);
            Add<ParticleScaler>("ParticleScaler", core);
            ParticleManager particles = Add<ParticleManager>("ParticleManager", core);
            IList particleList = (IList)typeof(ParticleManager).GetField("_particles", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(particles);
            // Each name gets its own ParticleBox pool, and so its own prefab object under
            // CorePrefabs.
            foreach (string name in new[] { "water", "ghost", "balloon", "stars" })
            {
                object spec = Activator.CreateInstance(typeof(ParticleManager).GetNestedType("ParticleSpecs", BindingFlags.NonPublic), true);
                Set(spec, "Name", name);
                Set(spec, "Entry", Pool(typeof(ParticleBox)));
                particleList.Add(spec);
            }

            MainManager main = Add<MainManager>("MainManager", core);
            ClassicGameManager classic = Add<ClassicGameManager>("ClassicGameManager", main.transform);
            // The classic manager runs in Challenge mode with random backgrounds drawn from the
            // five listed.
            Set(classic, "_mode", EGameMode.Challenge);
            Set(classic, "_randomBackground", true);
            Set(classic, "_backgroundNames", new List<EBackgroundName> { EBackgroundName.Grassy, EBackgroundName.Desert, EBackgroundName.Snow, EBackgroundName.Forest, EBackgroundName.UnderWater });
            ArcadeGameManager arcade = Add<ArcadeGameManager>("ArcadeGameManager", main.transform);
            Set(arcade, "_mode", EGameMode.Arcade);
            Set(arcade, "_tierBonusTouch", new List<int> { 5, 10, 15 });
            // Stage 10 is the target tied to the arcade_stage_10 achievement id.
            Set(arcade, "_targetStageAchievement", 10);
            Set(arcade, "_stageAchievement", "arcade_stage_10");
            IList managers = (IList)typeof(MainManager).GetField("_managers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            // One entry per EGameMode: Arcade maps to the arcade manager, Challenge and World
            // share the classic one, and any other mode gets an entry with no manager.
            foreach (EGameMode mode in Enum.GetValues(typeof(EGameMode)))
            {
                object entry = Activator.CreateInstance(typeof(MainManager).GetNestedType("InGameManagerByMode", BindingFlags.NonPublic), true);
                Set(entry, "Mode", mode);
                Set(entry, "Manager", mode == EGameMode.Arcade ? arcade : mode == EGameMode.Challenge || mode == EGameMode.World ? classic : null);
                managers.Add(entry);
            }

            InGameBackground background = Add<InGameBackground>("InGameBackground", core);
            Set(background, "_ratio", Vector2.one);
            IList backgrounds = (IList)typeof(InGameBackground).GetField("_backgrounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(background);
            // Each EBackgroundName gets a BackgroundEntry object named after it under the
            // background, with its empty fields filled by Part.
            foreach (EBackgroundName name in Enum.GetValues(typeof(EBackgroundName)))
            {
                object key = Activator.CreateInstance(typeof(InGameBackground).GetNestedType("BackgroundKey", BindingFlags.NonPublic), true);
                Set(key, "Name", name);
                Set(key, "Background", Part(Add<BackgroundEntry>(name.ToString(), background.transform, false)));
                backgrounds.Add(key);
            }
            // Both managers share one level and one background.
            foreach (InGameManager m in new InGameManager[] { classic, arcade })
            {
                Set(m, "_level", level);
                Set(m, "_background", background);
            }

            Add<ClassicProgression>("ClassicProgression", core);
            // InGameUi adds a ClassicReward with the same values only when none exists, so
            // whichever area builds first provides the single instance.
            Set(Add<ClassicReward>("ClassicReward", core), "_baseReward", 10);
            Set(Get<ClassicReward>(), "_bonusPackIndex", 5);
            Set(Add<ArcadeReward>("ArcadeReward", core), "_rewardPerLevel", 2);
            ArcadeGenerator generator = Add<ArcadeGenerator>("ArcadeGenerator", core);
            Set(generator, "_minRedBubble", 3);
            Set(generator, "_world", ArcadeWorld());

            BuildPreferences(core);
            BuildSound(core);
        }

        static partial void WireCore()
        {
            // Made last, so that Get<Canvas>() of the other areas finds the interface canvas first.
            InGameCanvas canvas = Add<InGameCanvas>("InGameCanvas", null);
            // Both managers draw on this one in-game canvas.
            Set(Get<ClassicGameManager>(), "_canvas", canvas);
            Set(Get<ArcadeGameManager>(), "_canvas", canvas);
        }

        // The world arcade levels are drawn from: blast bubbles only, lives 1 to 4, half to three quarters of the board.
        static WorldEntry ArcadeWorld()
        {
            WorldGenerationSpecs specs = ScriptableObject.CreateInstance<WorldGenerationSpecs>();
            // Each board range has equal ends, so it holds one value: 5 along x and 6 along y.
            Set(specs, "_xRangeBoard", new Vector2(5f, 5f));
            Set(specs, "_yRangeBoard", new Vector2(6f, 6f));
            Set(specs, "_bubbleCountRatioRange", new Vector2(0.5f, 0.75f));
            Set(specs, "_bubbleDistribution", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            MecanicEntry blast = ScriptableObject.CreateInstance<MecanicEntry>();
            Set(blast, "_type", EBubbleType.Blast);
            Set(blast, "_occurenceRatioRange", new Vector2(1f, 1f));
            Set(blast, "_occurenceDistribution", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            // One ratio per life, all equal at 1.
            Set(blast, "_lifeRatios", new List<float> { 1f, 1f, 1f, 1f });
            WorldEntry world = ScriptableObject.CreateInstance<WorldEntry>();
            // A new, empty MecanicList; the blast entry is set on its own field instead.
            Set(world, "_mecanicsList", ScriptableObject.CreateInstance<MecanicList>());
            Set(world, "_specs", specs);
            Set(world, "_blastEntry", blast);
            return world;
        }

        static void BuildPreferences(Transform core)
        {
            PlayerPrefData p = Add<PlayerPrefData>("PlayerPrefData", core);
            // DateTime.MinValue, the earliest DateTime, is the default passed to each date
            // preference below.
            DateTime never = DateTime.MinValue;
            // Each preference gets its key and its default value: pack progression, current pack
            // and selected life start at 1 and both volumes at 1, while the other numbers start at
            // 0.
            p.AskManager_CurrentIndex = new PlayerPreference("AskManager_CurrentIndex", 0);
            p.Ask4Rate_CurrentTime = new PlayerPreference("Ask4Rate_CurrentTime", 0);
            p.Ask4Rate_Pass = new PlayerPreferenceBool("Ask4Rate_Pass", false);
            p.Ask4Share_CurrentTime = new PlayerPreference("Ask4Share_CurrentTime", 0);
            p.Ask4Share_Pass = new PlayerPreferenceBool("Ask4Share_Pass", false);
            p.SoundVolume = new PlayerPreferenceFloat("SoundVolume", 1f);
            p.MusicVolume = new PlayerPreferenceFloat("MusicVolume", 1f);
            p.LastVideoForHint = new PlayerPreferenceDateTime("LastVideoForHint", never);
            p.LastStartBonus = new PlayerPreferenceDateTime("LastStartBonus", never);
            p.Coins = new PlayerPreferenceTransaction("Coins", 0);
            p.Crystals = new PlayerPreferenceTransaction("Crystals", 0);
            p.BubblePop = new PlayerPreference("BubblePop", 0);
            p.DiscoveryLevel = new PlayerPreference("DiscoveryLevel", 0);
            p.DiscoveryDonation = new PlayerPreference("DiscoveryDonation", 0);
            p.DiscoveryPhase = new PlayerPreference("DiscoveryPhase", 0);
            p.LaunchTime = new PlayerPreferenceDateTime("LaunchTime", never);
            p.OpennedChest = new PlayerPreference("OpennedChest", 0);
            p.ClassicCompletedLevel = new PlayerPreference("ClassicCompletedLevel", 0);
            p.ClassicLevelProgression = new PlayerPreference("ClassicLevelProgression", 0);
            p.ClassicPackProgression = new PlayerPreference("ClassicPackProgression", 1);
            p.BestScoreArcade = new PlayerPreference("BestScoreArcade", 0);
            p.MiniGamePlayed = new PlayerPreference("MiniGamePlayed", 0);
            p.BestScoreMiniGames = new PlayerPreferenceArrayIntPackaged("BestScoreMiniGames", 0);
            p.UnlockedSkinsCount = new PlayerPreference("UnlockedSkinsCount", 0);
            p.UnlockedSkins = new PlayerPreferenceArray2DBoolPackaged("UnlockedSkins", false);
            p.VideoDoneForSkins = new PlayerPreferenceArray2DIntPackaged("VideoDoneForSkins", 0);
            p.LevelSlider = new PlayerPreferenceFloat("LevelSlider", 0f);
            p.PackSlider = new PlayerPreferenceFloat("PackSlider", 0f);
            p.TabSliders = new PlayerPreferenceArrayFloat("TabSliders", 0f);
            p.NotifOn = new PlayerPreferenceBool("NotifOn", true);
            p.NotifSkinProgression = new PlayerPreference("NotifSkinProgression", 0);
            p.SawHalloweenPopup = new PlayerPreferenceBool("SawHalloweenPopup", false);
            p.CurrentClassicLevel = new PlayerPreference("CurrentClassicLevel", 0);
            p.CurrentClassicPack = new PlayerPreference("CurrentClassicPack", 1);
            p.SkinSelector_SelectedLife = new PlayerPreference("SkinSelector_SelectedLife", 1);
            p.SkinConfig = new PlayerPreferenceArrayInt("SkinConfig", 0);
            p.RandomSkins = new PlayerPreferenceArrayBool("RandomSkins", false);
        }

        static void BuildSound(Transform core)
        {
            Add<SoundEventManager>("SoundEventManager", core);
            Add<TextManager>("TextManager", core);
            MusicManager music = Add<MusicManager>("MusicManager", core);
            foreach (string clip in new[] { "_uiMusic", "_skinSelectorMusic", "_discoveryMusic", "_halloweenMusic" })
                Set(music, clip, new RefAudioClip());
            // One ambient entry per EAmbientSound, added to the private _inGameMusics list in
            // place.
            IList ambient = (IList)typeof(MusicManager).GetField("_inGameMusics", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(music);
            foreach (EAmbientSound name in Enum.GetValues(typeof(EAmbientSound)))
                ambient.Add(new MusicManager.AmbientSound { Name = name, Clip = new RefAudioClip() });
            JingleManager jingles = Add<JingleManager>("JingleManager", core);
            // Every non-public instance field of type RefAudioClip that GetFields returns gets a
            // new clip, so jingle fields are covered without naming them; public fields are not
            // touched.
            foreach (FieldInfo f in typeof(JingleManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (f.FieldType == typeof(RefAudioClip))
                    f.SetValue(jingles, new RefAudioClip());
            BubbleVoiceManager voices = Add<BubbleVoiceManager>("BubbleVoiceManager", core);
            IList voiceLists = (IList)typeof(BubbleVoiceManager).GetField("_voices", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(voices);
            // One voice list per name, each holding a single empty clip.
            foreach (string name in new[] { "happy", "information", "no", "pop" })
            {
                object list = Activator.CreateInstance(typeof(BubbleVoiceManager).GetNestedType("VoiceList", BindingFlags.NonPublic), true);
                Set(list, "_name", name);
                Set(list, "_voices", new List<RefAudioClip> { new RefAudioClip() });
                voiceLists.Add(list);
            }
        }

        // A pool entry whose prefab is an inactive copy source holding a view of this type and its parts.
        static UnityPoolEntry Pool(Type view)
        {
            // Each call makes a new prefab object named after the view type, so a repeated type
            // such as ParticleBox gets several objects with the same name.
            GameObject prefab = Make(view.Name, _corePrefabs);
            UnityPoolEntry entry = ScriptableObject.CreateInstance<UnityPoolEntry>();
            // Part fills the view's parts as children; the cast needs the view type to derive from
            // UnityPoolObject, or it throws InvalidCastException.
            entry.Prefab = (UnityPoolObject)Part(prefab.AddComponent(view));
            entry.PoolSize = 8;
            entry.ExpandPoolSize = 4;
            entry.ManualAllocation = true;
            return entry;
        }

        // Fills the empty serialized fields of every component on c's object as its prefab would:
        // each game component, transform or particle system a child of its own (filled the same way),
        // each animation setting a short plain one, each plain game class a new one.
        static T Part<T>(T c, int depth = 0) where T : Component
        {
            // Each MonoBehaviour on the object is filled, with its own transform as the place new
            // children go.
            foreach (MonoBehaviour b in c.gameObject.GetComponents<MonoBehaviour>())
                Fill(b, b.transform, depth);
            return c;
        }

        static void Fill(object o, Transform at, int depth)
        {
            // Walks from the object's type up its base types, stopping before MonoBehaviour or
            // object; DeclaredOnly below then reads each level's fields once, including private
            // fields of base classes.
            for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    // A field is skipped when it is NonSerialized, private without SerializeField,
                    // already holds a value, or has an abstract type; so values set before Part
                    // are kept, and value-type fields, boxed and never null, such as ints, floats,
                    // enums and structs, are always skipped.
                    if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(o) != null || ft.IsAbstract)
                        continue;
                    object v = null;
                    // Animation settings get a minimal setup: MiniAnim for an AnimConfig, a
                    // one-config AnimListConfig, or a one-frame Texture2DAnimList lasting 1
                    // second.
                    if (ft == typeof(AnimConfig))
                        v = MiniAnim(0.3f, 1f, 1f);
                    else if (ft == typeof(AnimListConfig))
                    {
                        v = ScriptableObject.CreateInstance<AnimListConfig>();
                        Set(v, "_configs", new List<AnimConfig> { MiniAnim(1f, 1f, 1f) });
                    }
                    else if (ft == typeof(Texture2DAnimList))
                    {
                        v = ScriptableObject.CreateInstance<Texture2DAnimList>();
                        Texture2DAnimConfig frame = ScriptableObject.CreateInstance<Texture2DAnimConfig>();
                        frame.Texture = new Texture2D(1, 1, TextureFormat.RGB24, false, false);
                        Set(v, "_duration", 1f);
                        Set(v, "_textureList", new List<Texture2DAnimConfig> { frame });
                    }
                    else if (depth < 6 && (ft == typeof(Transform) || ft == typeof(ParticleSystem) || ft.IsSubclassOf(typeof(MonoBehaviour)) && ft.Assembly == typeof(GameScene).Assembly && !IsSingleton(ft)))
                    {
                        // The child is named after the field without leading underscores, e.g.
                        // _shadow gives shadow.
                        GameObject child = Make(f.Name.TrimStart('_'), at);
                        v = ft == typeof(Transform) ? child.transform : Part(child.AddComponent(ft), depth + 1);
                    }
                    else if (ft.Namespace == "ixvito" && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsSubclassOf(typeof(UnityEngine.Object)))
                    {
                        v = Activator.CreateInstance(ft, true);
                        Fill(v, at, depth + 1);
                    }
                    // Any other field type leaves v null and the field untouched.
                    if (v != null)
                        f.SetValue(o, v);
                }
            }
        }

        /// <summary>
        /// True when any base type is a MonoSingleton&lt;&gt; instantiation, e.g. BlackDissolve
        /// through MonoSingleton&lt;BlackDissolve&gt;; Fill leaves such fields empty rather than
        /// making a second instance.
        /// </summary>
        static bool IsSingleton(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(MonoSingleton<>))
                    return true;
            return false;
        }
    }
}
