/*
 * Spins this object around z every frame at _speed degrees per second times _direction while
 * _start is true. Both values can be changed at runtime through the public setters.
 */
using UnityEngine;

namespace ixvito
{
    public class RotateAnim : MonoBehaviour
    {
        [SerializeField] private float _speed;
        [SerializeField] private bool _start = true;
        [SerializeField] private int _direction = 1;

        public void SetStart(bool start)
        {
            _start = start;
        }

        public void SetDirection(int direction)
        {
            _direction = direction;
        }

        private void LateUpdate()
        {
            if(_start)
                transform.Rotate(0.0f, 0.0f, _direction * _speed * Time.deltaTime);
        }
    }
}
