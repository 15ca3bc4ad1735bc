/*
 * Tracks the touches left in a level and notifies listeners. onMaxTouch fires when Init sets the
 * maximum, and onTouch fires on every change to the current count, including the one made by Init.
 */
using System;
using CustomTools;
using UnityEngine;

namespace ixvito
{
  [Serializable]
  public class TouchCounter
  {
    [SerializeField] [UnityReadOnly]
    int _maxTouches;

    [SerializeField] [UnityReadOnly]
    int _currentTouches;

    CallbackList<int> _onTouch = new CallbackList<int> ();
    public IPublicCallList<int> onTouch
    {
      get
      {
        return _onTouch;
      }
    }

    CallbackList<int> _onMaxTouch = new CallbackList<int>();
    public IPublicCallList<int> onMaxTouch
    {
      get
      {
        return _onMaxTouch;
      }
    }

    public bool hasTouchLeft
    {
      get
      {
        return _currentTouches > 0;
      }
    }

    public int touches
    {
      get
      {
        return _currentTouches;
      }
    }

    public int maxTouches
    {
      get
      {
        return _maxTouches;
      }
    }

    public void Init (DLevel level, bool bonusTouch)
    {
      _maxTouches = level.MaxTouches;
      // A bonus adds one touch. For example, MaxTouches 5 with a bonus gives a maximum of 6, and
      // the current count starts at 6.
      if (bonusTouch)
        _maxTouches++;
      _currentTouches = _maxTouches;
      // Listeners get the maximum before the current count.
      _onMaxTouch.Call(_maxTouches);
      _onTouch.Call (_currentTouches);
    }

    public void SetTouches (int touch)
    {
      // Sets the count as given, with no check against the maximum.
      _currentTouches = touch;
      _onTouch.Call (_currentTouches);
    }

    public void AddTouches (int add)
    {
      _currentTouches += add;
      _onTouch.Call (_currentTouches);
    }

    /// <summary>
    /// Decrements, notifies, and reports whether any touches remain. For example, 1 becomes 0 and
    /// the call returns false. Nothing stops the count from going below zero.
    /// </summary>
    public bool OnTouch ()
    {
      _currentTouches--;
      _onTouch.Call (_currentTouches);
      return _currentTouches > 0;
    }
  }
}
