using System.Collections.Generic;
using CustomTools;
using UnityEngine;

using System;
using System.IO;

namespace ixvito
{
  /// <summary>
  /// Allow to resolve a level with the provided solution. Each pop bubble will advanced to the next touch in the solution.
  /// If a golden bubble is hit, the level will pause until his blast ends, then continue the solution.
  /// </summary>
  public class Solver : MonoSingleton<Solver>
  {
#pragma warning disable 649
    [SerializeField]
    bool _drawGizmos;

    [SerializeField]
    string _debugFolder = "DebugFolder";
    [SerializeField] [UnityReadOnly]
    int _solutionIndex;

    [SerializeField] [UnityReadOnly]
    List<DTouch> _solution = new List<DTouch> ();

    List<int> _badLevelIndices = new List<int>();
#pragma warning restore 649

    public bool hasSolution {
      get {
        return _solution.Count > 0;
      }
    }

    public void Init (List<DTouch> solution)
    {
      _solutionIndex = 0;
      _solution = solution;
    }

    public bool DoSolution (GameLevel level)
    {
      bool res =InternalActualize (level);

      if (!res)
        _badLevelIndices.Add(level.currentLevel);

      if (level.currentLevel==level.lastLevel && _badLevelIndices.Count>0)
      {
        if (level.objectifCount == 0 || !res)
        {
          WriteLog(level.currentPack);
          _badLevelIndices.Clear();
        } 
      }

      return res;
    }

    bool InternalActualize (GameLevel level)
    {
      
      if (MonoSingleton<TokenArray>.instance.Count == 0) {
        if (_solutionIndex < _solution.Count) {
          DTouch touch = _solution [_solutionIndex];
          IBubble bb = level.FindAtColRow (touch.Col, touch.Row);

          if (bb == null || !bb.hitable) {
            Debug.LogWarning ("The solution can't be done for the level " + level.currentLevel + " (Pack " + level.currentPack + " | " + level.packName + ")");
            return false;
          }

          bb.OnHitFromTouch ();
          _solutionIndex++;
        } else {
          if (_solution.Count == 0) {
            Debug.LogWarning ("No solution for the level " + level.currentLevel + " (Pack " + level.currentPack + " | " + level.packName + ")");
            return false;// we whant to see the bad pack to improve them and solution finder of course
          }
          if (level.objectifCount > 0)
          {
            Debug.LogWarning("The solution hasn't clear the level " + level.currentLevel + " (Pack " + level.currentPack + " | " + level.packName + ")");
            return false;
          }
          
        }
      }
      return true;
    }

    /// <summary>
    /// debug to write bad levels in a log file on the disk
    /// </summary>
    /// <param name="packIndex">Pack index.</param>
    void WriteLog(int packIndex)
    {
      ByteStreamWriter w = new ByteStreamWriter ();
      w.WriteString (_badLevelIndices.Count.ToString ());
      w.WriteString ("\n");
      for (int i = 0; i < _badLevelIndices.Count; i++) {
        w.WriteString ("\n");
        w.WriteString (_badLevelIndices [i].ToString ());
      }
      string path = Application.dataPath + "/Resources/" + _debugFolder + "/debugSolutionPack" + packIndex.ToString("000") + ".bytes";
      FileStream file = new FileStream (path, FileMode.Create, FileAccess.Write);
      try {
        byte[] data = w.ToArray ();
        file.Write (data, 0, data.Length);
      } finally {
        if (file != null)
          file.Dispose ();
      }
    }


    void OnDrawGizmos ()
    {
      if (_solution.Count == 0)
        return;

      Gizmos.color = Color.magenta;
      float radius = MonoSingleton<GameBoard>.instance.cellSize / _solution.Count;
      for (int i = _solutionIndex; i < _solution.Count; i++) {
        float r = radius * (i + 1);
        Vector2 pos = MonoSingleton<GameBoard>.instance.GetCellPosition (_solution [i].Col, _solution [i].Row);
        Gizmos.DrawWireSphere (pos, r);
      }
    }
  }
}
