/*
 * Drives level and pack generation in the scene, once _start is set. Start initializes the board
 * singletons and then either prepares an empty DPack to fill (construct mode) or creates a single
 * level to play with. In construct mode with _optiMode, the whole pack is built and saved inside
 * Start. Otherwise LateUpdate adds one level per frame until _packSize levels exist, then saves
 * the pack and clears _constructPack. StartGenerationFromMenu overrides size, name and mode, sets
 * the world on LevelCreator and prepares an empty pack. LateUpdate then follows whichever branch
 * _constructPack selects.
 */
using System;
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
  public class CreationManager : MonoBehaviour
  {
#pragma warning disable 649
    [SerializeField]
    bool _optiMode; // Boolean used to launch optimized mode for finding the level

    [SerializeField]
    int _packIndex = 1; // Index of the pack to generate

    [SerializeField]
    int _packSize = 100; // Size of the pack to generate

    [SerializeField]
    int _maxTryForOneSpecs = 10; // Maximum number of try for optimized mode

    [SerializeField]
    string _packName = "New Pack"; // Name of the pack

    [SerializeField]
    int _version = 0; // Version of the pack file

    [SerializeField]
    bool _start;

    [SerializeField]
    bool _constructPack; //Special mode

    [SerializeField]
    GameLevel _level;

    [SerializeField] [UnityReadOnly]
    DPack _constructedPack;

    bool _fromMenu;
#pragma warning restore 649

    void Start ()
    {
      if (!_start) {
        return;
      }

      Init ();

      Profiler.maxNumberOfSamplesPerFrame = 8000000;
      // Keeps the player running while its window is not focused, so long generation runs keep
      // going in the background.
      Application.runInBackground = true;

      if (_constructPack) {
        MonoSingleton<LevelCreator>.instance.ForceRandomSeed ();

        InitPack ();

        // With _optiMode off nothing more happens here; LateUpdate fills the pack one level per
        // frame.
        if (_optiMode) {
          ConstructPack ();
        }
      } else {
        MonoSingleton<LevelCreator>.instance.Init ();
        CreateLevel ();
      }
    }

    public void StartGenerationFromMenu (int levelCount, string packName, WorldEntry world)
    {
      _start = true;
      _fromMenu = true;

      _packSize = levelCount;
      _packName = packName;
      _optiMode = false;

      Init ();

      Profiler.maxNumberOfSamplesPerFrame = 8000000;
      Application.runInBackground = true;

      MonoSingleton<LevelCreator>.instance.SetWorld (world);
      MonoSingleton<LevelCreator>.instance.ForceRandomSeed ();

      InitPack ();
    }

    DLevel CreateLevel (int debugIndex=0)
    {
      DLevel res = null;
      // The logger is optional in the scene, hence the null check. debugIndex + 1 makes the logged
      // position 1-based, for example "Generate level[3/100]" for index 2.
      double time= TimeExecution.MeasureFunction (()=>{ res = MonoSingleton<LevelCreator>.instance.CreateLevel (_level);} );
      if (MonoSingleton<GenerationLogger>.instance != null)
        MonoSingleton<GenerationLogger>.instance.Log ("Generate level[" + (debugIndex + 1) + "/" + _packSize + "] in " + time + " seconds", LogFormat.Default);
      return res;
    }

    void ConstructPack ()
    {
      // This recreates the pack even though Start already did, so the pack's level list starts
      // empty.
      InitPack ();

      for (int i = 0; i < _packSize; i++) {
        // ConstructLevel decrements i when every attempt fails, so the loop retries the same
        // index. There is no outer limit on these retries.
        ConstructLevel (ref i);
      }

      MonoSingleton<Loader>.instance.SavePack (_constructedPack);
    }

    void InitPack ()
    {
      _constructedPack = new DPack ();
      _constructedPack.PackIndex = _packIndex;
      _constructedPack.Version = _version;
      _constructedPack.Levels = new List<DLevel> ();

      _constructedPack.Name = _packName;
    }

    void ConstructLevel (ref int i)
    {
      // The game is cleared before and after each attempt, so each CreateLevel call starts from an
      // empty board.
      MonoSingleton<GameEngine>.instance.ClearGame ();

      DLevel spec = null;
      int tryFoundCount = 0;

      MonoSingleton<LevelCreator>.instance.Init ();
      // This makes up to _maxTryForOneSpecs attempts. The first non-null level gets LevelIndex i,
      // is appended to the pack, and ends the loop.
      for (; spec == null && tryFoundCount < _maxTryForOneSpecs; tryFoundCount++) {
        spec = CreateLevel (i);
        if (spec != null) {
          spec.LevelIndex = i;
          _constructedPack.Levels.Add (spec);
        }
        MonoSingleton<GameEngine>.instance.ClearGame ();
      }

      // no spec found, try again
      if (spec == null)
        i -= 1;

    }

    void Init ()
    {
      // The game window is computed before the singletons are initialized, and GameEngine is bound
      // to _level.
      MonoSingleton<GameBoard>.instance.ComputeGameWindow ();

      MonoSingleton<BubbleStateLibrary>.instance.Init ();
      MonoSingleton<TokenArray>.instance.Init ();
      MonoSingleton<GameEngine>.instance.Init (_level);
    }

    void LateUpdate ()
    {
      if (!_start) {
        return;
      }

      if (!_constructPack) {
        if (!_fromMenu)
          HandleInputs ();
        // This is the play branch, and also the branch taken after a pack has been saved. Mouse
        // and keyboard input is read only when the scene was not started from the menu.
        MonoSingleton<GameEngine>.instance.Actualize ();
      } else {
        if (!_optiMode) {
          if (_constructedPack.Levels.Count < _packSize) {
            // The index is taken from the current level count, so a frame where every attempt
            // fails simply retries the same index next frame. The decrement inside ConstructLevel
            // only changes this local copy.
            int i = _constructedPack.Levels.Count;
            ConstructLevel (ref i);
          } else {
            MonoSingleton<Loader>.instance.SavePack (_constructedPack);
            // Clearing the flag stops the pack from being saved again; later frames fall into the
            // play branch.
            _constructPack = false;
          }
        }
      }
    }

    /// <summary>
    /// Bound to the Space key: clears the engine and level, reinitializes LevelCreator, and builds
    /// a fresh level.
    /// </summary>
    void Reload ()
    {
      MonoSingleton<GameEngine>.instance.ClearGame ();
      _level.Clear ();
      MonoSingleton<LevelCreator>.instance.Init ();
      CreateLevel ();
    }

    void HandleInputs ()
    {
      if (Input.GetMouseButtonDown (0)) {
        // Converts the click from screen to world space and hits the bubble under it, if any.
        Vector2 target = Camera.main.ScreenToWorldPoint (Input.mousePosition);
        IBubble found = _level.FindAtXYWithBoundsCheck (target.x, target.y);
        if (found != null)
          found.OnHitFromTouch ();
      }
      if (Input.GetKeyDown (KeyCode.Space)) {
        Reload ();
      }
    }
  }
}
