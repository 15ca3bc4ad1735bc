/*
 * Holds a LevelState together with an optional touch that the solver must replay next, fixed at
 * construction and read through forced.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
  [SerializeField]
  public class SolverLevelState : LevelState
  {
    DTouch _forced;

    public SolverLevelState (ILevel level, DTouch forced=null) : base (level)
    {
      _forced = forced;
    }

    public DTouch forced
    {
      get
      {
        return _forced;
      }
    }
  }
}
