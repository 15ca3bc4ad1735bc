/*
 * Searches for a short touch sequence that clears a level by replaying candidate touches on the
 * live GameLevel and GameEngine. ResolveLevel loads a copy of the level and runs BFS. BFS performs
 * _depthSearch breadth-first Steps over distinct SolverLevelStates, each mapped to the touches
 * that reached it, then runs a depth-first DFS from every frontier state within the remaining
 * touch budget. The Found and Stop exceptions abort the nested loops when a clearing touch is
 * found or when the state or engine-tick limits are exceeded. CrossState counts visited states
 * and, past configured thresholds, turns on pruning modes that Step reads.
 */
using System;
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
  public class SolutionFinder : MonoSingleton<SolutionFinder>
  {
    /// <summary>
    /// Carries a complete touch list out of the nested Step loops to the catch in BFS.
    /// </summary>
    class Found : Exception
    {
      public List<DTouch> solution;

      public Found (List<DTouch> foundSolution)
      {
        solution = foundSolution;
      }
    }

    /// <summary>
    /// Thrown when CrossState exceeds _maxCrossedStates or Play runs out of engine ticks. BFS turns
    /// it into null states and a null solution.
    /// </summary>
    class Stop : Exception
    {
    }

#pragma warning disable 649
    [SerializeField]bool _useSecondTry;
    [SerializeField] [Header("Opti Mode")] bool _opti;
    bool _opti_active;
    [SerializeField] [Header("Opti Mode V2")] bool _opti_V2;

    bool _opti_V2_active;
    [SerializeField] [Header("Only Red Opty")] bool _onlyRedOpti;

    bool _opti_onlyRed_active;
    [SerializeField] [UnityReadOnly]int _crossedStates;
    [SerializeField] [UnityReadOnly]int _avoidStates;

    [SerializeField]
    GameLevel _level;

    [Header ("Search Params")]
    [SerializeField]
    int _maxTouches = 7; //Maximum of touches that the found level will have

    [SerializeField]
    int _depthSearch = 5; //The number of iteration that the BFS will do before throw to the DFS

    [SerializeField] [InfoBox("Force input on bubble until the blast")]
    int _startOptiStateCount = 1000;//from this count, on the BFS - the solution find brute force the same color bubble until the blast
    [SerializeField] [InfoBox("Ignore bubble with less than \"MinLifeBubble\"")]
    int _startV2StateCount = 10000;//from this count, on the BFS - the solution will ignore the bubble with more than "_minLifeBubble"

    [SerializeField]
    int _minLifeBubble = 2;
    [SerializeField][InfoBox("Ignore bubble with more than 1 health")]
    int _startOnylRedOptiStateCount = 10000;

    [SerializeField] [Header ("Bonus Touch")]
    int _maxNoBonusTouch = 1;

    [SerializeField]
    int _maxDependBonusTouch = 2;

    [SerializeField]
    int _minStateForBonusInDepend = 700;

    [SerializeField] [Header ("Internal")]
    int _reserveSizeStateMap = 2000; //for memory perf, reserve the size of the map that hold all possible state from a Level

    [SerializeField]
    int _maxTokenIterations = 10000; //safety for stop the update if it ahs not finish (array of token)

    [SerializeField]
    int _maxCrossedStates = 2000000;

#pragma warning restore 649

    /// <summary>
    /// Resolve the given level and store it in the DLevel.Solution
    /// </summary>
    public List<DTouch> ResolveLevel (ref DLevel level)
    {
      // CrossState only ever switches these modes on, so they must be reset for each level.
      _opti_active=false;
      _opti_V2_active = false;
      _opti_onlyRed_active=false;

      // The search runs on a copy of the level. The caller's DLevel changes only through the
      // MaxTouches, Solution and second-try assignments below.
      _level.LoadCustomLevel (new DLevel (level));
      List<DTouch> solution;

      var states = BFS (_level.state, _maxTouches, out solution);

      // Both values are null only when Stop was caught. A Found or a completed search always
      // returns the states.
      if (states == null && solution == null) {
        if (MonoSingleton<GenerationLogger>.instance != null)
          MonoSingleton<GenerationLogger>.instance.Log ("BFS Stopped !", LogFormat.Warning);

        return null;
      }

      DisplaySolution (solution, "First try : ");

      if (solution == null) {
        if (_useSecondTry && states.Count > 0) {
          // Second try: take the frontier state with the fewest objectives, subtract its bubbles
          // from the level, and search again. Because level is passed by ref, the caller receives
          // the reduced level.
          var nearest = FindBestUnclearLevel (states);
          level = ClearLevel (level, nearest);
          _level.LoadCustomLevel (new DLevel (level));
          BFS (_level.state, _maxTouches, out solution);
          DisplaySolution (solution, "Second try : ");
        } else {
          // On failure the level is marked with MaxTouches 0 and an empty Solution before
          // returning null.
          level.MaxTouches = 0;
          level.Solution = new List<DTouch> ();
          return null;
        }
      }

      if (solution == null) {
        level.MaxTouches = 0;
        level.Solution = new List<DTouch> ();
      } else {
        int extraTouch = 0;
        // extraTouch is 0, so a 4-touch solution gives MaxTouches 4.
        level.MaxTouches = solution.Count + extraTouch;
        level.Solution = solution;
      }

      return solution;
    }

    void DisplaySolution (List<DTouch> sol, string start)
    {
      string m= start+ "Solution for level" + _level.currentLevel + "(" + _level.width + ", " + _level.height + ") : ";
      if (sol == null) {
        m += "null";
        }
      else
        {
        for (int i = 0; i < sol.Count; i++) {
          m = m + sol[i]+", ";
          }
        }
      m = m + " | in " + _crossedStates + " crossed States";
      if (MonoSingleton<GenerationLogger>.instance != null)
        MonoSingleton<GenerationLogger>.instance.Log (m, LogFormat.Default);
    }

    /// <summary>
    /// Returns the state with the lowest objectifCount. On ties the first in enumeration order
    /// wins, and an empty dictionary yields null.
    /// </summary>
    SolverLevelState FindBestUnclearLevel (Dictionary<SolverLevelState, List<DTouch>> states)
    {
      int count = int.MaxValue;
      SolverLevelState targetState = null;

      foreach (var state in states.Keys) {
        int objCount = state.bubbles.objectifCount;
        if (objCount < count) {
          count = objCount;
          targetState = state;
        }
      }

      return targetState;
    }

    /// <summary>
    /// For each bubble of the chosen state, its remaining life is subtracted from the same cell in
    /// a copy of the source. Example: source life 3 and state life 1 gives 2. A bubble whose life
    /// reaches 0 or less is removed from the copy.
    /// </summary>
    DLevel ClearLevel (DLevel source, SolverLevelState toClearOnSource)
    {
      DLevel ret = new DLevel (source);

      // clear hitable
      for (int i = 0; i < toClearOnSource.bubbles.hitableBubbles.Count; i++) {
        IBubble bb = toClearOnSource.bubbles.hitableBubbles[i];
        DBubble dbb = ret.FindAtCulRow (bb.coord.x, bb.coord.y);
        if (dbb != null) {
          dbb.Life -= bb.life;
          if (dbb.Life <= 0)
            ret.Bubbles.Remove (dbb);
        }
      }

      // clear non hitable && destructible
      for (int i = 0; i < toClearOnSource.bubbles.notHitableBubbles.Count; i++) {
        IBubble bb = toClearOnSource.bubbles.notHitableBubbles[i];
        DBubble dbb = ret.FindAtCulRow (bb.coord.x, bb.coord.y);
        dbb.Life -= bb.life;
        if (dbb.Life <= 0)
          ret.Bubbles.Remove (dbb);
      }

      return ret;
    }

    /// <summary>
    /// Returns an empty list when no objectives remain and null when the touch budget is used up.
    /// Otherwise it tries each hitable bubble from the same starting snapshot. The list it returns
    /// is built last touch first, because each level appends its own touch after the deeper result.
    /// </summary>
    List<DTouch> DFS (ILevel level, int maxTouch)
    {
      if (level.bubbles.objectifCount == 0)
        return new List<DTouch> ();

      if (maxTouch <= 0)
        return null;

      // init is reloaded before every branch so each candidate starts from the same position;
      // current is used only to count the hitable bubbles.
      LevelState init = new LevelState (level);
      LevelState current = new LevelState (level);

      List<DTouch> best = null;

      for (int i = 0; i < current.bubbles.hitableBubbles.Count; i++) {
        MonoSingleton<GameEngine>.instance.ClearGame ();
        _level.LoadCustomLevel (init);

        var touch = _level.GetHitableBubble (i);
        Play (touch);

        // Once a solution is known, the budget drops to one less than its length. A later non-null
        // result is then strictly shorter, so the condition below holds whenever result is
        // non-null.
        var tMaxTouch = (best == null ? maxTouch-1 : best.Count-1);
        List<DTouch> result = DFS (_level.state, tMaxTouch);

        if (result == null)
          continue;

        if (best == null || result.Count < best.Count)
          result.Add (touch.coord);
        best = result;

      }

      return best;
    }

    /// <summary>
    /// Expands every state by exactly one touch, so all entries in a dictionary have paths of equal
    /// length. When two paths reach equal states, keeping the first loses nothing in length. A
    /// clearing touch throws Found immediately.
    /// </summary>
    public Dictionary<SolverLevelState, List<DTouch>> Step (Dictionary<SolverLevelState, List<DTouch>> states)
    {
      var toReturn = new Dictionary<SolverLevelState, List<DTouch>> (_reserveSizeStateMap);

      foreach (var state in states) {
        // A forced state replays only its forced bubble. The force is renewed while that bubble
        // has more than one life before the touch, so the bubble is touched repeatedly until it
        // pops.
        if (_opti && state.Key.forced!=null) {
          CrossState ();
          MonoSingleton<GameEngine>.instance.ClearGame ();
          _level.LoadCustomLevel (new LevelState (state.Key));
          var tFoundBubble = _level.FindAtColRow (state.Key.forced.Col, state.Key.forced.Row);
          DTouch force = null;
          if(_opti && tFoundBubble.life>1)
            force = new DTouch (tFoundBubble.coord.x, tFoundBubble.coord.y);
          // Play returning false means the engine tick budget ran out, which aborts the whole
          // search.
          if (!Play (tFoundBubble))
            throw new Stop ();

          SolverLevelState nState = new SolverLevelState (_level.state,force);
          var nextSol = new List<DTouch> (state.Value);
          nextSol.Add (tFoundBubble.coord);

          if (nState.bubbles.objectifCount == 0)
            throw new Found (nextSol);

          if (!toReturn.ContainsKey (nState))
            toReturn.Add (nState, nextSol);
        }
        else
        for (var i = 0; i < state.Key.bubbles.hitableBubbles.Count; i++) {
          CrossState ();

          MonoSingleton<GameEngine>.instance.ClearGame ();
          _level.LoadCustomLevel (new LevelState (state.Key));

          var bb = _level.GetHitableBubble (i);
          // Pruned candidates are counted in _avoidStates; CrossState already counted them as
          // crossed and subtracts them from the limit.
          if (_opti_onlyRed_active && bb.life > 1)//second layer of optimization of the search - ignore non red bubbles
          {
            _avoidStates++;
            continue;
          }
          if (_opti_V2_active && bb.life > _minLifeBubble)//second layer of optimization of the search - ignore bubble with health > _minLifeBubble on _opti_V2
          {
            _avoidStates++;
            continue;
          }

          DTouch force = null;
          // Forcing applies only once _opti_active is set. A touched bubble that had more than one
          // life becomes the forced touch of the resulting state.
          if (_opti_active && bb.life>1)//if the bubble have a life greater than 1, then we force it
            force = new DTouch (bb.coord.x,bb.coord.y);

          if (!Play (bb))
            throw new Stop ();

          SolverLevelState nState = new SolverLevelState (_level.state,force);

          var nextSol = new List<DTouch> (state.Value);
          nextSol.Add (bb.coord);

          if (nState.bubbles.objectifCount == 0)
            throw new Found (nextSol);

          if (!toReturn.ContainsKey (nState))
            toReturn.Add (nState, nextSol);
        }
      }

      return toReturn;
    }

    /// <summary>
    /// Example: with _startOptiStateCount 1000, forcing starts at the 1001st crossed state. The
    /// search stops once crossed minus avoided states exceeds _maxCrossedStates.
    /// </summary>
    void CrossState ()
    {
      _crossedStates++;
      if (_opti && _crossedStates > _startOptiStateCount)
        _opti_active = true;
      if (_opti_V2 && _crossedStates > _startV2StateCount)
        _opti_V2_active = true;
      if (_onlyRedOpti && _crossedStates > _startOnylRedOptiStateCount)
        _opti_onlyRed_active = true;
      if (_crossedStates - _avoidStates > _maxCrossedStates)
        throw new Stop ();
    }

    Dictionary<SolverLevelState, List<DTouch>> BFS (ILevel level, int maxTouch, out List<DTouch> sol)
    {
      _crossedStates = 0;
      _avoidStates = 0;

      var states = new Dictionary<SolverLevelState, List<DTouch>> (_reserveSizeStateMap);

      // The search starts from the level's current state with an empty path.
      states.Add (new SolverLevelState (level), new List<DTouch>());

      try {
        for (var i = 0; i < _depthSearch; i++) {
          // When Found is thrown inside Step, this assignment never completes, so the catch
          // returns the states of the previous depth.
          states = Step (states);
        }
      } catch (Found e) {
        sol = e.solution;
        return states;
      } catch (Stop) {
        sol = null;
        return null;
      }

      List<DTouch> best = null;

      foreach (var state in states) {
        // Each frontier state gets the touches left over after its path. For example, with
        // maxTouch 7 after 5 steps, DFS gets 2.
        var r = DFS (state.Key, maxTouch - state.Value.Count);

        if (r == null)
          continue;

        // DFS lists touches last first, so the list is reversed before being appended after the
        // BFS path.
        r.Reverse ();

        if (best == null || r.Count + state.Value.Count < best.Count) {
          // best shares the list stored for this state, so AddRange also extends that dictionary
          // value.
          best = state.Value;
          best.AddRange (r);
        }
      }

      sol = best;
      return states;
    }

    /// <summary>
    /// Hits the bubble if it is alive, then ticks the engine until the token array is empty. Each
    /// blast resets the tick counter through onBlast, so every blast gets a fresh
    /// _maxTokenIterations budget. Returns false when the budget runs out.
    /// </summary>
    bool Play (IBubble bb)
    {
      if (bb != null && bb.alive)
        bb.OnHitFromTouch ();
      var tIteration = 0;

      // Earlier handlers are removed first so that callbacks from previous Play calls do not stack
      // up.
      MonoSingleton<TokenArray>.instance.onBlast.RemoveAll ();
      MonoSingleton<TokenArray>.instance.onBlast.Add ((_) => tIteration = 0);

      do {
        MonoSingleton<GameEngine>.instance.Actualize ();
        tIteration++;
      } while (MonoSingleton<TokenArray>.instance.Count > 0 && tIteration < _maxTokenIterations);

      return tIteration < _maxTokenIterations;
    }
  }
}
