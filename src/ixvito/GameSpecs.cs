/*
 * Holds global speed settings and the real-time switch that BubbleLibrary reads to decide whether
 * pools are built.
 */
using CustomTools;
using System;
using UnityEngine;

namespace ixvito
{
    public class GameSpecs : MonoSingleton<GameSpecs>
    {
        [SerializeField, InfoBox("Don't play with this variable during runtime")] private bool _realTime;
        public bool realTime { get { return _realTime; } }

        private bool _overrideSplitMove;
        private int _splitMoveValue;

        [SerializeField, Header("Speed Specs")] 
        private float _tokenActualizeDelay = 0.5F;

        [SerializeField, Range(3, 50)] private int _splitMove = 1;
        [SerializeField, Range(0F, 200F)] private float _timeScale = 25;

        public int splitMove
        {
            get
            {
                // A value set by OverrideSplitMove replaces the serialized one until
                // StopOverrideSplitMove is called.
                return _overrideSplitMove ? _splitMoveValue : _splitMove;
            }
        }

        /// <summary>
        /// The base delay divided by the time scale: the defaults 0.5 and 25 give 0.02, and a
        /// larger time scale shortens it.
        /// </summary>
        public float tokenDelay { get { return _tokenActualizeDelay / _timeScale; } }

        public void OverrideSplitMove(int splitMove)
        {
            _overrideSplitMove = true;
            _splitMoveValue = splitMove;
        }

        public void StopOverrideSplitMove()
        {
            _overrideSplitMove = false;
        }

        /// <summary>
        /// Switching modes after BubbleLibrary.Init has run neither creates nor removes pools,
        /// since Init checks the flag only once.
        /// </summary>
        public void SetToInstantTime()
        {
            _realTime = false;
        }

        public void SetToRealTime()
        {
            _realTime = true;
        }
    }
}
