/*
 * Plays the bubble's entry on the home screen by animating x, y and scale from their own configs,
 * all started at once. Only the end of the x move carries a callback, StartIdle.
 */
using UnityEngine;
using CustomAnim;

namespace ixvito
{
    public class BubbleHomeAnim : MonoBehaviour
    {
        [SerializeField] private AnimComponentUI _animComp;
        [SerializeField] private AnimConfig _moveX;
        [SerializeField] private AnimConfig _moveY;
        [SerializeField] private AnimConfig _scaleAnim;
        [SerializeField] private AnimConfig _idle;

        public void StartAnim()
        {
            _animComp.anchoredPosition.x.StartAnimAt(_moveX, 0.0f, StartIdle);
            _animComp.anchoredPosition.y.StartAnimAt(_moveY, 0.0f, null);
            _animComp.scale.StartAnimAt(_scaleAnim, 0.0f, null);
        }

        private void StartIdle()
        {
        }
    }
}
