/*
 * Moves this object once from _start to _end over _duration after _delay, along the curve named by
 * _curveName, and reports start and end through the given callbacks. SetAtStart places it at the
 * start without animating. Both positions are read at the moment StartAnim is called.
 */
using System;
using UnityEngine;
using CustomAnim;

namespace ixvito
{
    public class ManualMoveAnim : MonoBehaviour
    {
        [SerializeField] private Transform _start;
        [SerializeField] private Transform _end;
        [SerializeField] private float _duration;
        [SerializeField] private float _delay;
        [SerializeField] private string _curveName;

        [SerializeField] private AnimComponentUI _anim;

        public void SetAtStart()
        {
            transform.position = _start.position;
        }

        public void StartAnim(Action onEnd, Action onStart)
        {
            _anim.position.StartAnimAt(_start.position, _end.position, _duration,
                                       _delay, onEnd, onStart, _curveName);
        }

        public void StopAnim()
        {
            _anim.position.Stop();
        }
    }
}
