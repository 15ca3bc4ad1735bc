/*
 * The mini-games part of the scene: MiniGameManager with the seven games registered, their selector
 * with one entry per game, the coins and crystals they drop, and the bonus stage. Each game is a
 * MiniGame object holding its logic; its in-game panel goes under the root Canvas. The visual parts
 * a game only animates or draws (renderers, meshes, counters, pointers) are filled in blank.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CustomAnim;
using CustomTools;
using MemoryManagement;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ixvito
{
    public static partial class GameScene
    {
        /// <summary>
        /// Root object under which the mini-game managers, each game's object and, until
        /// WireMiniGames moves them, the games' panels are created.
        /// </summary>
        static Transform _miniGames;
        /// <summary>
        /// Parent of the prefab models: coins, crystals, walls, moles, fruits, projectiles and the
        /// selector's entry model. The helpers that build them read it, so BuildMiniGames sets it
        /// before any of them runs.
        /// </summary>
        static Transform _miniPrefabs;
        /// <summary>
        /// Components collected while building. WireMiniGames goes through this list once to give
        /// each one the shared background, canvas or shaker it needs and then to fill its empty
        /// serialized fields with MiniFillBlanks. A component that is not listed here gets neither.
        /// </summary>
        static readonly List<Component> _miniFill = new List<Component>();
        /// <summary>
        /// Panels made for the selector and for each game's in-game view. WireMiniGames reparents
        /// every one of them under the Canvas, if one is found.
        /// </summary>
        static readonly List<Pan> _miniPans = new List<Pan>();

        /// <summary>
        /// The order matters. The two roots come first because MiniGameObject and MiniMoney parent
        /// under them. The manager's UnityEvents are created here so that WireMiniGames can later
        /// read them back and add listeners. The selector is built last.
        /// </summary>
        static partial void BuildMiniGames()
        {
            _miniGames = Make("MiniGames", null).transform;
            _miniPrefabs = Make("MiniGamePrefabs", _miniGames, false).transform;

            MiniGameManager manager = Add<MiniGameManager>("MiniGameManager", _miniGames);
            Set(manager, "_menuFromBonusStage", new UnityEvent());
            Set(manager, "_menuFromMiniGame", new UnityEvent());
            Set(manager, "_loseSound", new RefAudioClip());
            Add<BonusStageManager>("BonusStageManager", _miniGames);
            // The bonus stage is given the level indices 5, 10 and 15.
            Set(Get<BonusStageManager>(), "_levelIndexBonusStages", new List<int> { 5, 10, 15 });

            MiniGameCoinManager coins = Add<MiniGameCoinManager>("MiniGameCoinManager", _miniGames);
            // MiniMoney creates both models under _miniPrefabs and adds them to _miniFill, so
            // their empty art fields are filled during wiring.
            Set(coins, "_coinModel", MiniMoney<MiniGameCoin>("MiniGameCoin"));
            Set(coins, "_crystalModel", MiniMoney<MiniGameCrystal>("MiniGameCrystal"));
            Set(coins, "_gainSound", new RefAudioClip());

            // The list is typed as object but holds only MiniGameData. The foreach below casts
            // each element back, and it would throw on an element of any other type.
            List<object> games = new List<object>();
            // The MiniData arguments are game, pack index, level index, title and the game object.
            // The first three games use pack 0, levels 0 to 2. The last four use pack 1, levels 5,
            // 10, 15 and 20.
            games.Add(MiniData(EMiniGame.FlappyBubble, 0, 0, "Flappy Bubble", BuildFlappy()));
            games.Add(MiniData(EMiniGame.Whac_a_Mole, 0, 1, "Whack a Bubble", BuildWhackAMole()));
            games.Add(MiniData(EMiniGame.FruitSlicer, 0, 2, "Bubble Slicer", BuildFruitSlicer()));
            games.Add(MiniData(EMiniGame.Jumper, 1, 5, "Bubble Jump", BuildJumper()));
            games.Add(MiniData(EMiniGame.ShootThemUp, 1, 10, "Bubble Shooter", BuildShootThemUp()));
            games.Add(MiniData(EMiniGame.Ladder, 1, 15, "Bubble Ladder", BuildLadder()));
            // Wanted has no EMiniGame name of its own: it is registered under the value after Ladder.
            games.Add(MiniData((EMiniGame)6, 1, 20, "Bubble Wanted", BuildWanted()));
            // MiniGameDEBUG is a non-public nested type, so it cannot be named at compile time.
            // Both the element type and the list are built by reflection. If the lookup finds no
            // such type, debug is null and MakeGenericType throws.
            Type debug = typeof(MiniGameManager).GetNestedType("MiniGameDEBUG", BindingFlags.NonPublic);
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(debug));
            // Each MiniGameData goes into the public field Data of a new MiniGameDEBUG instance,
            // one entry per game, in the order added above.
            foreach (MiniGameData data in games)
            {
                object entry = Activator.CreateInstance(debug);
                debug.GetField("Data").SetValue(entry, data);
                list.Add(entry);
            }
            Set(manager, "_miniGameActivations", list);

            // The selector comes after the games, so its entry model joins _miniFill after them.
            // The games' own count is what its naming coroutine later waits on.
            BuildMiniGameSelector();
        }

        static void BuildMiniGameSelector()
        {
            // The panel goes into _miniPans, so WireMiniGames moves it under the Canvas together
            // with the games' panels.
            GameObject pan = Make("MiniGameSelectorPanel", _miniGames, false);
            _miniPans.Add(pan.AddComponent<Pan>());
            pan.AddComponent<RectTransform>();
            MiniGameSelector selector = pan.AddComponent<MiniGameSelector>();
            GridSizer grid = pan.AddComponent<GridSizer>();
            // Two nested objects are created: MiniGameScroll under the panel, then MiniGameGrid
            // under that. The inner RectTransform is the grid's content, 1000 by 1600 units.
            RectTransform content = Make("MiniGameGrid", Make("MiniGameScroll", pan.transform).AddComponent<RectTransform>().transform).AddComponent<RectTransform>();
            content.sizeDelta = new Vector2(1000f, 1600f);
            Set(grid, "_enable", true);
            Set(grid, "_content", content);
            Set(selector, "_gridSizer", grid);
            Set(selector, "_pan", pan);
            // UnityEvent listeners run in the order they were added. Init therefore runs before
            // the naming coroutine starts, and that coroutine then waits for the entries to
            // appear.
            pan.GetComponent<Pan>().onShow.AddListener(selector.Init);
            // The coroutine runs on the selector component, so it stops if the selector's object
            // is deactivated. Each show starts a fresh run.
            pan.GetComponent<Pan>().onShow.AddListener(() => selector.StartCoroutine(NameMiniGameEntries(content)));
            BackButton back = pan.AddComponent<BackButton>();
            back.onBack.AddListener(() => MenuManager.instance.PlayBackSound());

            // This is the single entry model that the selector copies. It carries a BestScore
            // counter and a MiniGameButton child, and it goes into _miniFill so that its other
            // empty serialized fields get blank parts.
            GameObject model = Make("UIMiniGame", _miniPrefabs);
            model.AddComponent<RectTransform>();
            UIMiniGame ui = model.AddComponent<UIMiniGame>();
            Set(ui, "_score", Make("BestScore", model.transform).AddComponent<CustomCount>());
            Set(ui, "_button", Make("MiniGameButton", model.transform).AddComponent<AdvancedButton>());
            Set(selector, "_model", ui);
            _miniFill.Add(ui);
        }

        // The selector's entries are copies of one model, made in the games' order; each button is
        // named after its game ("MiniGame_FlappyBubble"), so that a click can pick one.
        static IEnumerator NameMiniGameEntries(Transform content)
        {
            // The loop waits at most 10 frames for the entry count under the content, inactive
            // ones included, to reach the manager's game count. For example, with 7 games and
            // entries that appear on the second frame, it stops there. If they never all appear,
            // it goes on after 10 frames with whatever is present.
            for (int frame = 0; frame < 10 && content.GetComponentsInChildren<UIMiniGame>(true).Length < MiniGameManager.instance.Count; frame++)
            {
                yield return null;
            }
            UIMiniGame[] entries = content.GetComponentsInChildren<UIMiniGame>(true);
            // The loop stops at the smaller of the entry count and the game count. If there are
            // fewer entries, only those get names, and extra entries keep theirs.
            for (int i = 0; i < entries.Length && i < MiniGameManager.instance.Count; i++)
            {
                // Only the first AdvancedButton in the entry's children, inactive ones included,
                // is renamed. An entry without any button makes the index throw.
                entries[i].GetComponentsInChildren<AdvancedButton>(true)[0].name = "MiniGame_" + MiniGameManager.instance[i].Main.name;
            }
        }

        static MiniGameData MiniData(EMiniGame game, int pack, int level, string title, MiniGame main)
        {
            // The game's own _miniGame field gets the same enum value as the data entry, so a game
            // registered under (EMiniGame)6 also carries 6.
            Set(main, "_miniGame", game);
            // Both sprites are new blank Sprite objects.
            return new MiniGameData { MiniGame = game, PackIndex = pack, LevelIndex = level, Title = title, Main = main, Sprite = new Sprite(), TitleImage = new Sprite() };
        }

        // A mini-game object with its in-game panel (title, intro text and in-game info), which Wire
        // puts under the Canvas.
        static T MiniGameObject<T>(string name) where T : MiniGame
        {
            // The game component sits under _miniGames. Its panel starts there too, then joins
            // _miniPans and is moved under the Canvas by WireMiniGames.
            T game = Add<T>(name, _miniGames);
            GameObject pan = Make(name + "InGame", _miniGames, false);
            pan.AddComponent<RectTransform>();
            _miniPans.Add(pan.AddComponent<Pan>());
            BackButton back = pan.AddComponent<BackButton>();
            // With hideOnBack off, pressing back does not hide the panel by itself; it only calls
            // the manager's OnBack.
            back.hideOnBack = false;
            back.onBack.AddListener(() => MiniGameManager.instance.OnBack());
            Set(game, "_inGame", pan.GetComponent<Pan>());
            // The title, intro and info objects are children of the panel, so they move with it
            // when it is reparented. MiniCount later parents every score and time counter under
            // the info object.
            Set(game, "_title", Make(name + "Title", pan.transform));
            Set(game, "_introText", Make(name + "Intro", pan.transform));
            Set(game, "_inGameInfo", Make(name + "Info", pan.transform));
            _miniFill.Add(game);
            return game;
        }

        static CustomCount MiniCount(string name, MiniGame game)
        {
            // This reads back _inGameInfo as a GameObject, so it works only for a game made by
            // MiniGameObject. The game must be created before any of its counters.
            GameObject go = Make(name, ((GameObject)Read(game, "_inGameInfo")).transform);
            go.AddComponent<RectTransform>();
            CustomCount count = go.AddComponent<CustomCount>();
            // The AnimCount sits on the same object as the counter. BuildFlappy retrieves it from
            // there with GetComponent.
            go.AddComponent<AnimCount>();
            return count;
        }

        static T MiniMoney<T>(string name) where T : MiniGameMoney
        {
            T money = Add<T>(name, _miniPrefabs);
            Set(money, "_radiusRatio", 1f);
            // Only coins get the texture animations. A crystal gets the radius ratio of 1 and
            // nothing else here. Any other empty serialized fields are left to MiniFillBlanks.
            if (money is MiniGameCoin)
            {
                Set(money, "_anim", money.gameObject.AddComponent<Texture2DAnim>());
                // Each call builds a separate list and texture, so the flip and the reverse flip
                // never share an asset.
                Set(money, "_flipAnim", MiniTextureAnim());
                Set(money, "_reverseFlipAnim", MiniTextureAnim());
            }
            _miniFill.Add(money);
            return money;
        }

        static Texture2DAnimList MiniTextureAnim()
        {
            Texture2DAnimList list = ScriptableObject.CreateInstance<Texture2DAnimList>();
            Texture2DAnimConfig config = ScriptableObject.CreateInstance<Texture2DAnimConfig>();
            // The frame is a 1 by 1 RGB24 texture without mipmaps and not linear. The list plays
            // its single frame over 0.5 seconds.
            config.Texture = new Texture2D(1, 1, TextureFormat.RGB24, false, false);
            Set(list, "_duration", 0.5f);
            Set(list, "_textureList", new List<Texture2DAnimConfig> { config });
            return list;
        }

        static AnimConfig MiniAnim(float duration, float from, float to)
        {
            AnimConfig config = ScriptableObject.CreateInstance<AnimConfig>();
            // The loop writes indices 0 to 3 of start and target, which matches the 4 passed to
            // Init. Every index gets the same from and to values. For example, MiniAnim(0.3f, 0f,
            // 0.5f) moves all four values from 0 to 0.5 over 0.3 seconds.
            config.Init(4);
            for (int i = 0; i < 4; i++)
            {
                config.start[i] = from;
                config.target[i] = to;
            }
            config.Set(duration, 0f, new CurveAnim());
            return config;
        }

        static AnimListConfig MiniAnimList(params AnimConfig[] configs)
        {
            AnimListConfig list = ScriptableObject.CreateInstance<AnimListConfig>();
            // The configs are copied into a new List in the order they were passed. This order is
            // their play order in the list config.
            Set(list, "_configs", new List<AnimConfig>(configs));
            return list;
        }

        static UnityPoolEntry MiniPool(UnityPoolObject prefab, uint size)
        {
            // Each call creates a new pool entry asset that holds one prefab and the number of
            // instances, as an unsigned count.
            UnityPoolEntry entry = ScriptableObject.CreateInstance<UnityPoolEntry>();
            entry.Prefab = prefab;
            entry.PoolSize = size;
            return entry;
        }

        // Fills the serialized references left empty with blank parts, as the scene's art would be:
        // a child object with the component, a blank sound, a short animation.
        static void MiniFillBlanks(Component c, int depth)
        {
            // The walk starts from the component's own type and moves up through its base types.
            // It stops at the first type whose namespace starts with UnityEngine, such as
            // MonoBehaviour. A type with no namespace counts as an empty string and is still
            // searched.
            for (Type t = c.GetType(); t != null && !(t.Namespace ?? "").StartsWith("UnityEngine"); t = t.BaseType)
            {
                // DeclaredOnly makes each level return only its own fields, so an inherited field
                // is visited once, at the type that declares it.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    // A field is skipped when it already holds a value, or when it lacks
                    // [SerializeField]. A Unity object that compares equal to null, such as a
                    // destroyed one, counts as empty. Value-type fields are never null, so they
                    // are never touched.
                    if ((value != null && !(value is UnityEngine.Object o && o == null)) || f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    Type type = f.FieldType;
                    // The blank part is named after the owner's object and the field. For example,
                    // a field _icon on the object WamMain gives WamMain_icon.
                    string name = c.name + f.Name;
                    if (type == typeof(GameObject))
                        f.SetValue(c, Make(name, c.transform));
                    else if (type == typeof(RefAudioClip))
                        f.SetValue(c, new RefAudioClip());
                    else if (type == typeof(AnimConfig))
                        f.SetValue(c, MiniAnim(0.2f, 1f, 1f));
                    else if (type == typeof(AnimListConfig))
                        f.SetValue(c, MiniAnimList(MiniAnim(0.2f, 1f, 1f)));
                    else if (type == typeof(Texture2D))
                        f.SetValue(c, new Texture2D(1, 1, TextureFormat.RGB24, false, false));
                    else if (type == typeof(Sprite))
                        f.SetValue(c, new Sprite());
                    else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform) && depth < 2)
                    {
                        Component part = Make(name, c.transform).AddComponent(type);
                        f.SetValue(c, part);
                        MiniFillBlanks(part, depth + 1);
                    }
                }
            }
        }

        // Flappy Bubble: tap to jump through the gaps of walls that scroll in from the right.
        static MiniGame BuildFlappy()
        {
            // The Flappy manager and the game object point at each other through their _main
            // fields, so both links are set below.
            UiFlappyManager game = MiniGameObject<UiFlappyManager>("FlappyBubble");
            FlappyBubbleManager main = Add<FlappyBubbleManager>("FlappyMain", game.transform);
            FlappyBubble bubble = Add<FlappyBubble>("FlappyPlayer", main.transform);
            FlappyWallGenerator walls = Add<FlappyWallGenerator>("FlappyWalls", main.transform);
            Set(game, "_main", main);
            // The pointer is a ScalePointer on a child of the in-game panel. It is read back at
            // the end of this method to be added to _miniFill.
            Set(game, "_pointer", Make("FlappyPointer", ((Pan)Read(game, "_inGame")).transform).AddComponent<ScalePointer>());
            Set(main, "_acceleration", 4f);
            Set(main, "_startGameSpeed", 300f);
            Set(main, "_gridSize", new Vector2i(6, 10));
            Set(main, "_bubble", bubble);
            Set(main, "_wallGenerator", walls);
            Set(main, "_main", game);
            Set(main, "_backgroundName", EBackgroundName.FlappyBubble);
            Set(main, "_collisionParticle", Add<ParticleSystem>("FlappyCollision", _miniPrefabs));
            // ScoreInfoAnim is created with new, not added as a component. Its counter, AnimCount
            // and AnimComponentUI all sit on the same FlappyScore object.
            ScoreInfoAnim score = new ScoreInfoAnim();
            CustomCount count = MiniCount("FlappyScore", game);
            Set(score, "_scoreInfo", count);
            Set(score, "_scoreAnimCount", count.GetComponent<AnimCount>());
            Set(score, "_scoreAnimTransform", count.gameObject.AddComponent<AnimComponentUI>());
            Set(score, "_scaleConfig", MiniAnim(0.1f, 1f, 1f));
            Set(main, "_score", score);
            Set(bubble, "_rectSizeRatio", 0.4f);
            // The jump acceleration ratio is 0. The start jump speed, deceleration, minimum speed
            // and radius ratios are set beside it.
            Set(bubble, "_jumpAccelerationRatio", 0f);
            Set(bubble, "_startJumpSpeedRatio", 0.25f);
            Set(bubble, "_decelerationRatio", 3f);
            Set(bubble, "_speedMinRatio", -0.4f);
            Set(bubble, "_radiusRatio", 0.8f);

            // The wall prefab has two TiledMesh children, bottom and top. The generator copies it
            // as its _model.
            FlappyWall wall = Add<FlappyWall>("FlappyWall", _miniPrefabs);
            Set(wall, "_bottomWall", Add<TiledMesh>("BottomWall", wall.transform));
            Set(wall, "_topWall", Add<TiledMesh>("TopWall", wall.transform));
            Set(walls, "_model", wall);
            Set(walls, "_maxDelta", 1);
            Set(walls, "_hole", 4);
            Set(walls, "_wallSpace", 3f);
            Set(walls, "_crystalIndex", 5);
            // Four components are listed here for wiring: the main manager, the player bubble, the
            // wall prefab and the pointer. The game object itself was already added by
            // MiniGameObject.
            _miniFill.Add(main);
            _miniFill.Add(bubble);
            _miniFill.Add(wall);
            _miniFill.Add((Component)Read(game, "_pointer"));
            return game;
        }

        // Whack-a-mole: bubbles pop out of holes for a while; tap them before they hide, not the bombs.
        static MiniGame BuildWhackAMole()
        {
            WAM_UiManager game = MiniGameObject<WAM_UiManager>("WhackAMole");
            WAM_Main main = Add<WAM_Main>("WamMain", game.transform);
            Set(game, "_main", main);
            // Unlike Flappy's, this pointer is a plain GameObject. No component is added to it,
            // and it is not put in _miniFill.
            Set(game, "_pointer", Make("WamPointer", ((Pan)Read(game, "_inGame")).transform));
            Set(main, "_uiManager", game);
            Set(main, "_scoreText", MiniCount("WamScore", game));
            Set(main, "_timeText", MiniCount("WamTime", game));
            Set(main, "_backgroundName", EBackgroundName.WhacABubble);
            Set(main, "_gameDurationInSec", 30f);
            Set(main, "_gridSize", new Vector2i(2, 4));
            Set(main, "_reloadTimeRange", new Vector2(0.4f, 1f));
            Set(main, "_moleColor", Color.white);
            Set(main, "_bombRatio", 0.15f);
            Set(main, "_coinRatio", 0.1f);
            Set(main, "_endTimeWait", 1f);
            Set(main, "_crystalIndex", 20);
            Set(main, "_botPaddingRatio", 0.1f);
            Set(main, "_topPaddingRatio", 0.2f);
            Set(main, "_sidePaddingRatio", 0.05f);
            Set(main, "_startCoord", new Vector2i(1, 1));
            // One list is shared by both the mole and the bomb prefabs. It rises from 0 to 0.5 in
            // 0.3 seconds, holds 0.5 for 1.5 seconds, then falls back to 0 in 0.3 seconds, 2.1
            // seconds in all.
            AnimListConfig jump = MiniAnimList(MiniAnim(0.3f, 0f, 0.5f), MiniAnim(1.5f, 0.5f, 0.5f), MiniAnim(0.3f, 0.5f, 0f));
            // The pools hold 6 moles, 3 bombs, 12 holes and 3 caches. MiniMole has already put the
            // mole and bomb prefabs in _miniFill.
            Set(main, "_moleEntry", MiniPool(MiniMole("WamMole", jump), 6));
            Set(main, "_bombEntry", MiniPool(MiniMole("WamBomb", jump), 3));
            WAM_Hole hole = Add<WAM_Hole>("WamHole", _miniPrefabs);
            Set(main, "_holeEntry", MiniPool(hole, 12));
            WAM_MiseryCache cache = Add<WAM_MiseryCache>("WamCache", _miniPrefabs);
            Set(main, "_miseryCacheEntry", MiniPool(cache, 3));
            _miniFill.Add(main);
            _miniFill.Add(hole);
            _miniFill.Add(cache);
            return game;
        }

        static WAM_Mole MiniMole(string name, AnimListConfig jump)
        {
            WAM_Mole mole = Add<WAM_Mole>(name, _miniPrefabs);
            Set(mole, "_jumpMoveConfig", jump);
            // The move component is on a child of the mole, named after it, for example
            // WamMoleMove.
            Set(mole, "_moveComp", Add<AnimComponent2D>(name + "Move", mole.transform));
            _miniFill.Add(mole);
            return mole;
        }

        // Fruit Slicer: bubbles are thrown up; drag across them to cut them, miss three and it ends.
        static MiniGame BuildFruitSlicer()
        {
            UiFruitManager game = MiniGameObject<UiFruitManager>("FruitSlicer");
            FruitMain main = Add<FruitMain>("FruitMain", game.transform);
            FruitSpawner spawner = Add<FruitSpawner>("FruitSpawner", main.transform);
            FruitSlicerPlayer player = Add<FruitSlicerPlayer>("FruitPlayer", main.transform);
            Set(game, "_main", main);
            // The tutorial fruit is a child of the game, not a prefab. MiniFruit gives it a
            // Rigidbody2D, which the next line sets to kinematic so that physics does not move it.
            Set(game, "_tutoFruit", MiniFruit("FruitTuto", game.transform, false, false, false));
            Get<Fruit>("FruitTuto").GetComponent<Rigidbody2D>().isKinematic = true;
            Set(game, "_viewportPosition", new Vector2(0.5f, 0.5f));
            MovePointer pointer = Make("FruitPointer", ((Pan)Read(game, "_inGame")).transform).AddComponent<MovePointer>();
            ManualMoveAnim move = Add<ManualMoveAnim>("FruitPointerMove", pointer.transform);
            // A cut across the tutorial bubble, which sits at the screen's centre, as the pointer does.
            Transform cutStart = Make("FruitPointerStart", pointer.transform).transform;
            Transform cutEnd = Make("FruitPointerEnd", pointer.transform).transform;
            // The two ends sit 300 units to each side of the pointer. The move runs between them
            // over 1 second.
            cutStart.localPosition = new Vector3(-300f, 0f, 0f);
            cutEnd.localPosition = new Vector3(300f, 0f, 0f);
            Set(move, "_start", cutStart);
            Set(move, "_end", cutEnd);
            Set(move, "_duration", 1f);
            Set(move, "_anim", move.gameObject.AddComponent<AnimComponentUI>());
            Set(pointer, "_move", move);
            TrailComponent trail = move.gameObject.AddComponent<TrailComponent>();
            // The curve goes linearly from 1 at time 0 down to 0 at time 1.
            Set(trail, "_curve", AnimationCurve.Linear(0f, 1f, 1f, 0f));
            Set(trail, "_gradient", new Gradient());
            Set(pointer, "_trail", trail);
            Set(pointer, "_pauseTime", 0.5f);
            Set(game, "_pointer", pointer);
            Set(main, "_targetGrid", new Vector2i(6, 10));
            Set(main, "_gravityRatio", 6f);
            Set(main, "_spawner", spawner);
            Set(main, "_player", player);
            Set(main, "_uiManager", game);
            Set(main, "_backgroundName", EBackgroundName.BubbleSlicer);
            Set(main, "_endWaitTime", 1f);
            Set(spawner, "_scoreText", MiniCount("FruitScore", game));
            Set(spawner, "_startLife", 3);
            Set(spawner, "_groupAcceleration", 0.05f);
            Set(spawner, "_depthStep", 1);
            Set(spawner, "_crystalIndex", 5);
            // The flags are bomb, coin and crystal. Plain fruit sets none of them, the bomb sets
            // only bomb, the coin sets only coin, and the crystal sets both coin and crystal.
            Set(spawner, "_fruit", MiniFruit("Fruit", _miniPrefabs, false, false, false));
            Set(spawner, "_bomb", MiniFruit("FruitBomb", _miniPrefabs, true, false, false));
            Set(spawner, "_coin", MiniFruit("FruitCoin", _miniPrefabs, false, true, false));
            Set(spawner, "_crystal", MiniFruit("FruitCrystal", _miniPrefabs, false, true, true));
            Set(spawner, "_spawnReloadInGroup", 0.4f);
            Set(spawner, "_groupRange", new Vector2i(1, 3));
            Set(spawner, "_cooldownBetweenGroups", new Vector2(1f, 2f));
            // _lifeImages must already hold a list when the spawner is created; if it is null, the
            // next line throws. Its element type is found from the list's generic argument and
            // filled by reflection through its public fields Image and Shaker.
            IList lives = (IList)Read(spawner, "_lifeImages");
            Type lifeType = lives.GetType().GetGenericArguments()[0];
            List<FruitSpawnPoint> spawns = new List<FruitSpawnPoint>();
            // There are three lives, matching _startLife, and three spawn points. The spawn points
            // sit at x ratios 0.25, 0.5 and 0.75 for i equal to 0, 1 and 2.
            for (int i = 0; i < 3; i++)
            {
                object life = Activator.CreateInstance(lifeType);
                GameObject image = Make("FruitLife" + i, ((GameObject)Read(game, "_inGameInfo")).transform);
                lifeType.GetField("Image").SetValue(life, image.AddComponent<Image>());
                Shaker shaker = image.AddComponent<Shaker>();
                // The shaker's curve runs linearly from 1 at time -1 to 0 at time 0.
                Set(shaker, "_moveCurve", AnimationCurve.Linear(-1f, 1f, 0f, 0f));
                lifeType.GetField("Shaker").SetValue(life, shaker);
                lives.Add(life);
                FruitSpawnPoint spawn = Add<FruitSpawnPoint>("FruitSpawn" + i, spawner.transform);
                Set(spawn, "_ratioPositionX", 0.25f + 0.25f * i);
                // _forceRange is a public field, so it is set directly rather than through Set.
                spawn._forceRange = new Vector2(10f, 10.6f);
                spawns.Add(spawn);
            }
            Set(spawner, "_spawns", spawns);
            Set(player, "_minTimeCut", 0.2f);
            Set(player, "_minSpeedCutRatio", 0.5f);
            Set(player, "_minCutDistanceRatio", 0.2f);
            Set(player, "_colliderRadiusRatio", 0.2f);
            Set(player, "_thicknessRatio", 0.1f);
            Set(player, "_trailModel", Add<TrailRenderer>("FruitTrail", _miniPrefabs));
            Set(player, "_spawner", spawner);
            // Only the main manager and the spawner are listed for wiring here. The player, the
            // fruit prefabs and the pointer's parts are not.
            _miniFill.Add(main);
            _miniFill.Add(spawner);
            return game;
        }

        // Jumper: drag the platform under a bubble that bounces on it, away from falling bombs and
        // the spikes on the walls.
        static MiniGame BuildJumper()
        {
            Jumper_UiManager game = MiniGameObject<Jumper_UiManager>("Jumper");
            Jumper_Main main = Add<Jumper_Main>("JumperMain", game.transform);
            Jumper_Player player = Add<Jumper_Player>("JumperPlayer", main.transform);
            // The platform and the bubble are children of the player, so they move with it.
            Jumper_Plateform plateform = Add<Jumper_Plateform>("JumperPlateform", player.transform);
            Jumper_Bubble bubble = Add<Jumper_Bubble>("JumperBubble", player.transform);
            Jumper_BombSpawner bombs = Add<Jumper_BombSpawner>("JumperBombs", main.transform);
            Jumper_SpikeSpawner spikes = Add<Jumper_SpikeSpawner>("JumperSpikes", main.transform);
            CoinSpawner coins = Add<CoinSpawner>("JumperCoins", main.transform);
            Jumper_Borders borders = Add<Jumper_Borders>("JumperBorders", main.transform);
            Set(game, "_main", main);
            Set(game, "_pointer", Make("JumperPointer", ((Pan)Read(game, "_inGame")).transform));
            Set(main, "_gridSize", new Vector2i(6, 10));
            Set(main, "_player", player);
            // The bomb, spike and coin spawners are each given to both the main manager and the
            // player. The borders get the spike spawner as well, so all of them hold the same
            // three instances.
            Set(main, "_bombSpawner", bombs);
            Set(main, "_spikeSpawner", spikes);
            Set(main, "_coinSpawner", coins);
            Set(main, "_uiManager", game);
            Set(main, "_borders", borders);
            Set(main, "_backgroundName", EBackgroundName.BubbleJump);
            Set(main, "_coinSizeRatio", 0.6f);
            Set(main, "_endWaitTime", 1f);
            Set(player, "_yStartRatio", 0.15f);
            Set(player, "_plateform", plateform);
            Set(player, "_bubble", bubble);
            Set(player, "_bombSpawner", bombs);
            Set(player, "_spikeSpawner", spikes);
            Set(player, "_coinSpawner", coins);
            Set(player, "_score", MiniCount("JumperScore", game));
            Set(player, "_borders", borders);
            Set(plateform, "_speedRatio", 1.5f);
            Set(plateform, "_widthRatio", 0.3f);
            Set(plateform, "_colliderOffsetRatio", new Vector2(0f, 0.5f));
            Set(plateform, "_imageRatio", 0.25f);
            Set(plateform, "_move", MiniAnim(0.2f, 0f, 0f));
            Set(bubble, "_radiusRatio", 0.8f);
            // The jump speed ratio is 12 and the gravity ratio is -12.
            Set(bubble, "_yJumpSpeedRatio", 12f);
            Set(bubble, "_gravityRatio", -12f);
            Set(bubble, "_maxSpeed_x_Ratio", 4f);
            Jumper_Bomb bomb = Add<Jumper_Bomb>("JumperBomb", _miniPrefabs);
            Set(bomb, "_aspectRatio", 1f);
            Set(bomb, "_colliderRatio", 0.8f);
            Set(bomb, "_ySpeedRatio", -6f);
            Jumper_CarefulSign sign = Add<Jumper_CarefulSign>("JumperSign", _miniPrefabs);
            Set(sign, "_aspectRatio", 1f);
            Set(sign, "_repeatTime", 3);
            // Bomb and warning-sign pools hold 3 each. Spawn reload ranges are 3 to 6 seconds here
            // and 2 to 4 seconds for coins.
            Set(bombs, "_bombEntry", MiniPool(bomb, 3));
            Set(bombs, "_carefulSignEntry", MiniPool(sign, 3));
            Set(bombs, "_spawnReloadRange", new Vector2(3f, 6f));
            Jumper_Spike spike = Add<Jumper_Spike>("JumperSpike", _miniPrefabs);
            Set(spike, "_widthRatio", 0.5f);
            Set(spike, "_aspectRatio", 1f);
            Set(spike, "_yColliderRatio", 0.8f);
            Set(spikes, "_spikeEntry", MiniPool(spike, 3));
            Set(spikes, "_spawnReloadRange", new Vector2(3f, 6f));
            Set(spikes, "_scrollingSpeedRatio", -2f);
            Set(coins, "_spawnReloadRange", new Vector2(2f, 4f));
            Set(coins, "_ySpeedRatio", -3f);
            Set(coins, "_crystalIndex", 5);
            Set(borders, "_widthRatio", 0.3f);
            Set(borders, "_aspectRatio", 0.2f);
            Set(borders, "_spikeSpawner", spikes);
            // The bomb spawner, the spike spawner and the coin spawner are not listed, so
            // WireMiniGames does not fill or wire them.
            _miniFill.AddRange(new Component[] { main, plateform, bubble, bomb, sign, spike, borders });
            return game;
        }

        // Shoot-them-up: drag the bubble, which fires on its own at the bubbles coming down before
        // they reach the bottom line.
        static MiniGame BuildShootThemUp()
        {
            UiShootThemUpManager game = MiniGameObject<UiShootThemUpManager>("ShootThemUp");
            STU_Manager main = Add<STU_Manager>("StuMain", game.transform);
            STU_Player player = Add<STU_Player>("StuPlayer", main.transform);
            STU_ProjectileManager projectiles = Add<STU_ProjectileManager>("StuProjectiles", main.transform);
            STU_EnnemyManager ennemies = Add<STU_EnnemyManager>("StuEnnemies", main.transform);
            STU_EndZone endZone = Add<STU_EndZone>("StuEndZone", main.transform);
            CoinSpawner coins = Add<CoinSpawner>("StuCoins", main.transform);
            Set(game, "_main", main);
            Set(game, "_pointer", Make("StuPointer", ((Pan)Read(game, "_inGame")).transform));
            Set(main, "_player", player);
            Set(main, "_projectileManager", projectiles);
            Set(main, "_ennemyManager", ennemies);
            Set(main, "_coinsSpawner", coins);
            Set(main, "_uiManager", game);
            Set(main, "_backgroundName", EBackgroundName.BubbleShooter);
            Set(main, "_endWaitTime", 1f);
            Set(player, "_projectileManager", projectiles);
            Set(player, "_sizeRatio", 0.15f);
            Set(player, "_fireReload", 0.15f);
            List<STU_FireOutput> outputs = new List<STU_FireOutput>();
            // Two fire outputs are children of the player. They sit at x ratio 0.3 and 0.7 for i
            // equal to 0 and 1, both at y ratio 0.8.
            for (int i = 0; i < 2; i++)
            {
                STU_FireOutput output = Add<STU_FireOutput>("StuFire" + i, player.transform);
                Set(output, "_positionRatioX", 0.3f + 0.4f * i);
                Set(output, "_positionRatioY", 0.8f);
                outputs.Add(output);
            }
            Set(player, "_fireOutputs", outputs);
            STU_Projectile projectile = Add<STU_Projectile>("StuProjectile", _miniPrefabs);
            Set(projectile, "_speed", 1500f);
            Set(projectile, "_sizeRatio", 0.03f);
            // The pool holds 20 projectiles. _pitchRange is Vector2.one, so both of its bounds are
            // 1.
            Set(projectiles, "_projectileEntry", MiniPool(projectile, 20));
            Set(projectiles, "_scoreText", MiniCount("StuScore", game));
            Set(projectiles, "_pitchRange", Vector2.one);
            STU_Ennemy ennemy = Add<STU_Ennemy>("StuEnnemy", _miniPrefabs);
            Set(ennemy, "_baseSizeRatio", 0.15f);
            Set(ennemy, "_offsetLifeBarRatio", 0.6f);
            Set(ennemy, "_baseColor", Color.white);
            Set(ennemy, "_damagedColor", Color.red);
            Set(ennemy, "_durationIn", 0.1f);
            Set(ennemy, "_durationOut", 0.1f);
            Set(ennemy, "_deathParticle", Add<ParticleSystem>("StuDeath", _miniPrefabs));
            STU_LifeBar lifeBar = Add<STU_LifeBar>("StuLifeBar", _miniPrefabs);
            // The life bar's Slider is on a child that has its own RectTransform.
            GameObject slider = Make("StuLifeSlider", lifeBar.transform);
            slider.AddComponent<RectTransform>();
            Set(lifeBar, "_slider", slider.AddComponent<Slider>());
            // The enemy and life-bar pools are both sized 6, so each enemy slot has one bar.
            Set(ennemies, "_ennemyEntry", MiniPool(ennemy, 6));
            Set(ennemies, "_lifeBarEntry", MiniPool(lifeBar, 6));
            Set(ennemies, "_ySpeed", 200f);
            Set(ennemies, "_acceleration", 5f);
            Set(ennemies, "_life", 3);
            Set(ennemies, "_groupRange", new Vector2i(1, 3));
            Set(ennemies, "_spawnReloadInGroup", 0.8f);
            Set(ennemies, "_cooldownBetweenGroups", new Vector2(1.5f, 3f));
            // The end zone goes to the enemy manager. WireMiniGames later also gives this manager
            // the InGameCanvas, because it is the STU_EnnemyManager in _miniFill.
            Set(ennemies, "_endZone", endZone);
            Set(ennemies, "_depthStep", 1);
            Set(endZone, "_baseSizeRatio", 0.1f);
            Set(endZone, "_baseImageRatio", 1f);
            Set(endZone, "_lineSizeRatio", 0.01f);
            Set(coins, "_spawnReloadRange", new Vector2(2f, 4f));
            Set(coins, "_ySpeedRatio", -3f);
            Set(coins, "_crystalIndex", 5);
            _miniFill.AddRange(new Component[] { main, projectile, ennemy, lifeBar, endZone, ennemies });
            return game;
        }

        // Ladder: the bubble climbs one of two scrolling ladders; tap to jump to the other one before
        // a missing rung comes, and keep out of what falls between them.
        static MiniGame BuildLadder()
        {
            Ladder_UiManager game = MiniGameObject<Ladder_UiManager>("Ladder");
            Ladder_Main main = Add<Ladder_Main>("LadderMain", game.transform);
            Ladder_Player player = Add<Ladder_Player>("LadderPlayer", main.transform);
            Ladder_Bubble bubble = Add<Ladder_Bubble>("LadderBubble", player.transform);
            Ladder_FallingManager falling = Add<Ladder_FallingManager>("LadderFalling", main.transform);
            CoinSpawner coins = Add<CoinSpawner>("LadderCoins", main.transform);
            LadderPart part = Add<LadderPart>("LadderPart", _miniPrefabs);
            Ladder left = Add<Ladder>("LadderLeft", main.transform);
            Ladder right = Add<Ladder>("LadderRight", main.transform);
            // Both ladders share the same LadderPart model and the scroll speed of -0.5.
            foreach (Ladder ladder in new[] { left, right })
            {
                Set(ladder, "_model", part);
                Set(ladder, "_scrollSpeed", -0.5f);
            }
            Set(game, "_main", main);
            Set(game, "_pointer", Make("LadderPointer", ((Pan)Read(game, "_inGame")).transform));
            Set(main, "_player", player);
            Set(main, "_uiManager", game);
            Set(main, "_backgroundName", EBackgroundName.Ladder);
            Set(main, "_coinSizeRatio", 0.5f);
            Set(main, "_endWaitTime", 1f);
            Set(player, "_ladderWidthRatio", 0.2f);
            // The left and right ladder ratios are 0.25 and 0.75, with a ladder width ratio of
            // 0.2.
            Set(player, "_ladderleftRatio", 0.25f);
            Set(player, "_ladderRightRatio", 0.75f);
            Set(player, "_yPosRatio", 0.25f);
            Set(player, "_bubbleRatioWidth", 0.15f);
            Set(player, "_bubbleRadiusRatio", 0.4f);
            Set(player, "_coinsSize", 0.08f);
            Set(player, "_moveDuration", 0.2f);
            Set(player, "_curveName", "default");
            Set(player, "_fallingSpeedRatio", 0.5f);
            Set(player, "_left", left);
            Set(player, "_right", right);
            Set(player, "_anim", player.gameObject.AddComponent<AnimComponent2D>());
            Set(player, "_fallingManager", falling);
            Set(player, "_score", MiniCount("LadderScore", game));
            Set(player, "_coinSpawner", coins);
            Set(player, "_bubble", bubble);
            Ladder_FallingObject thing = Add<Ladder_FallingObject>("LadderFallingObject", _miniPrefabs);
            Set(thing, "_fallingSpeed", 2f);
            Set(thing, "_radiusRatio", 0.4f);
            Set(falling, "_objectRatio", 0.06f);
            Set(falling, "_timeBetweenObjects", new Vector2(2f, 4f));
            // The falling manager and the player both reference the same two ladders.
            Set(falling, "_left", left);
            Set(falling, "_right", right);
            Set(falling, "_model", thing);
            Set(coins, "_spawnReloadRange", new Vector2(2f, 4f));
            Set(coins, "_ySpeedRatio", -3f);
            Set(coins, "_crystalIndex", 5);
            // The player and the coin spawner are not listed, so WireMiniGames leaves them as
            // built.
            _miniFill.AddRange(new Component[] { main, bubble, falling, part, thing });
            return game;
        }

        // Wanted: find the bubble with the skin shown on the poster among the others before the
        // time runs out; each find adds time and more bubbles.
        static MiniGame BuildWanted()
        {
            Wanted_UiManager game = MiniGameObject<Wanted_UiManager>("Wanted");
            Wanted_Main main = Add<Wanted_Main>("WantedMain", game.transform);
            Wanted_CharacterManager characters = Add<Wanted_CharacterManager>("WantedCharacters", main.transform);
            Wanted_Timer timer = Add<Wanted_Timer>("WantedTimer", main.transform);
            Wanted_Poster poster = Add<Wanted_Poster>("WantedPoster", main.transform);
            Wanted_Shadow shadow = Add<Wanted_Shadow>("WantedShadow", main.transform);
            Set(game, "_main", main);
            Set(main, "_characterManager", characters);
            Set(main, "_timer", timer);
            Set(main, "_uiManager", game);
            Set(main, "_levelDisplay", MiniCount("WantedLevel", game));
            Set(main, "_shadow", shadow);
            Set(main, "_startingDelay", 1f);
            // The mask is a child of the shadow, and MaskArt receives it after it is assigned to
            // the shadow.
            MyMask mask = Add<MyMask>("WantedMask", shadow.transform);
            Set(shadow, "_mask", mask);
            MaskArt(mask);
            // The character manager is given a start count of 4, a step of 2 per level and a
            // maximum of 20.
            Set(characters, "_startElementCount", 4);
            Set(characters, "_stepByLevel", 2);
            Set(characters, "_maxElementCount", 20);
            Set(characters, "_poster", poster);
            Set(characters, "_main", main);
            Set(characters, "_timer", timer);
            Set(characters, "_characterRatioSize", 0.8f);
            Set(characters, "_offsetRatio", 0.1f);
            Set(characters, "_gridRatio", 1.5f);
            Set(characters, "_skinNames", new List<ESkinName> { ESkinName.Cat, ESkinName.Panda, ESkinName.Dog, ESkinName.Pig, ESkinName.Dragon, ESkinName.Unicorn });
            // The timer starts at 20 seconds with a maximum of 30. The gain and the penalty are
            // both 3.
            Set(timer, "_startTime", 20f);
            Set(timer, "_maxTime", 30f);
            Set(timer, "_gainTime", 3f);
            Set(timer, "_penalityTime", 3f);
            Set(timer, "_count", MiniCount("WantedTime", game));
            Set(poster, "_yPositionRatio", 0.9f);
            Set(poster, "_backgroundSizeRatio", 0.15f);
            Set(poster, "_shadow", shadow);
            Set(poster, "_yOffsetFromBot", 0.5f);
            Set(poster, "_characterSizeRatio", 0.6f);
            // The poster's characters are parented to the poster's own transform.
            Set(poster, "_characterParent", poster.transform);
            // The poster is the only Wanted part listed for wiring, besides the game object that
            // MiniGameObject already added.
            _miniFill.Add(poster);
            return game;
        }

        static Fruit MiniFruit(string name, Transform parent, bool bomb, bool coin, bool crystal)
        {
            Fruit fruit = Add<Fruit>(name, parent);
            // Every fruit gets a Rigidbody2D, and every kind uses a coin size ratio of 0.6.
            fruit.gameObject.AddComponent<Rigidbody2D>();
            Set(fruit, "_isBomb", bomb);
            Set(fruit, "_isCoin", coin);
            Set(fruit, "_isCrystal", crystal);
            Set(fruit, "_ratioCoinSize", 0.6f);
            return fruit;
        }

        /// <summary>
        /// This reads back objects that BuildMiniGames created, including the manager's two
        /// UnityEvents and the selector. It also relies on the _miniPans and _miniFill lists that
        /// BuildMiniGames filled.
        /// </summary>
        static partial void WireMiniGames()
        {
            Canvas canvas = Get<Canvas>();
            // Without a Canvas, the panels stay under _miniGames. SetParent with false keeps their
            // local position and scale rather than their world ones.
            foreach (Pan pan in _miniPans)
            {
                if (canvas != null)
                    pan.transform.SetParent(canvas.transform, false);
            }

            MiniGameManager manager = Get<MiniGameManager>();
            GoodJobPanel goodJob = Get<GoodJobPanel>();
            PausePanel pause = Get<PausePanel>();
            // The good-job and pause panels are passed to the manager as their Pan components, and
            // only when those panels exist.
            if (goodJob != null)
                Set(manager, "_goodJob", goodJob.GetComponent<Pan>());
            if (pause != null)
                Set(manager, "_pause", pause.GetComponent<Pan>());
            // The banner goes under the Canvas, or under _miniGames when there is no Canvas.
            Pan banner = Make("MiniGameBanner", canvas != null ? canvas.transform : _miniGames, false).AddComponent<Pan>();
            Set(manager, "_bannerLayout", banner);
            GameObject selector = Get<MiniGameSelector>().gameObject;
            GameModeSelector modes = Get<GameModeSelector>();
            // Backing out of the selector reactivates the game mode selector's panel object, if a
            // GameModeSelector exists.
            if (modes != null)
                selector.GetComponent<BackButton>().onBack.AddListener(() => modes.GetComponent<Pan>().gameObject.SetActive(true));
            ((UnityEvent)Read(manager, "_menuFromMiniGame")).AddListener(() =>
            {
                banner.gameObject.SetActive(false);
                selector.SetActive(true);
            });
            ((UnityEvent)Read(manager, "_menuFromBonusStage")).AddListener(() =>
            {
                banner.gameObject.SetActive(false);
                // The level selector is looked up each time the event fires, not at wiring time.
                // If none is found, only the banner is hidden.
                LevelSelector levels = Get<LevelSelector>();
                if (levels != null)
                    levels.gameObject.SetActive(true);
            });

            // A TrailManager is added only when none exists, and it joins _miniFill in time for
            // the loop below.
            if (Get<TrailManager>() == null)
                _miniFill.Add(Add<TrailManager>("TrailManager", _miniGames));
            // The gifts are listed by EMiniGame value; Wanted's comes after the six named games.
            GiftManager gifts = Get<GiftManager>();
            List<GiftManager.MiniGamesGiftToken> tokens = gifts != null ? (List<GiftManager.MiniGamesGiftToken>)Read(gifts, "_miniGameGifts") : null;
            // The seventh gift is added only when exactly six exist. A second wiring finds seven
            // and adds nothing more. The new gift asks for a score of 20 and unlocks the Lion
            // skin.
            if (tokens != null && tokens.Count == 6)
                tokens.Add(new GiftManager.MiniGamesGiftToken { MiniGame = (EMiniGame)6, Score = 20, SkinToUnlock = ESkinName.Lion });
            InGameBackground background = Get<InGameBackground>();
            // A shaker on the object named Main Camera is preferred; otherwise any shaker is used.
            Shaker shaker = Get<Shaker>("Main Camera") ?? Get<Shaker>();
            foreach (Component c in _miniFill)
            {
                // Read runs first for every component. The field check uses Type.GetField with
                // instance and non-public flags, which does not return private fields declared on
                // a base class. Those components therefore do not get the background.
                if (Read(c, "_background") == null && background != null && c.GetType().GetField("_background", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                    Set(c, "_background", background);
                if (c is STU_EnnemyManager)
                    Set(c, "_inGameCanvas", Get<InGameCanvas>());
                if (c is FlappyBubbleManager && shaker != null)
                    Set(c, "_screenShaker", shaker);
                // The blanks are filled last because MiniFillBlanks skips fields that already hold
                // a value. If it ran first, it could put a blank part into _background or
                // _screenShaker, and the checks above would then skip those fields.
                MiniFillBlanks(c, 0);
            }
        }
    }
}
