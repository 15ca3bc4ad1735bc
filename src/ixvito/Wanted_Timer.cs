/*
 * Countdown for the find-the-wanted game: Init sets the start time and Actualize subtracts the
 * frame's deltaTime. A win adds time up to _maxTime, and a wrong pick subtracts a penalty. Every
 * change refreshes the whole-second display.
 */
using UnityEngine;
using MyCollection;
using MemoryManagement;

using CustomAnim;
using CustomTools;
namespace ixvito
{
	public class Wanted_Timer : MonoBehaviour
	{
        [SerializeField]
        private float       _startTime;
        [SerializeField]
        private float       _maxTime;

        [SerializeField]
        private float       _gainTime;
        [SerializeField]
        private float       _penalityTime;
        [SerializeField]
        private CustomCount _count;
        private float       _currentTime;

        public float    currentTime
        {
            get
            {
                return _currentTime;
            }
        }
        public void Init()
        {
            // The start time is not capped by _maxTime.
            _currentTime = _startTime;
            ActualizeTime();
        }

        public void Actualize()
        {
            _currentTime -= UnityEngine.Time.deltaTime;
            ActualizeTime();
        }
        public void OnWin()
        {
            _currentTime += _gainTime;
            if (_currentTime > _maxTime)
            {
                _currentTime = _maxTime;
            }
            ActualizeTime();
        }

        public void OnPenality()
        {
            // No lower bound, so time may go negative; Wanted_Main ends the game on any value at
            // or below zero.
            _currentTime -= _penalityTime;
            
            ActualizeTime();
        }
        private void ActualizeTime()
        {
            // The cast truncates toward zero: 2.7 shows 2 and -0.5 shows 0.
            _count.count = (int)currentTime;
        }
	}
}
