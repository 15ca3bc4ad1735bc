/*
 * Wobbles a gift around z in cycles. It pauses for _pauseDuration, then rocks back and forth at
 * _speed degrees per second for _moveDuration, switching direction every _sideDuration. After that
 * it rotates back to upright and pauses again. Stop makes it return to upright and stay there
 * until the next enable. All timing comes from LateUpdate comparing Time.time with stored start
 * times, and enabling resets the rotation and restarts the cycle.
 */
using UnityEngine;

namespace ixvito
{
    public class GiftIdleAnim : MonoBehaviour
    {
        [SerializeField] private float _speed;
        [SerializeField] private float _sideDuration;

        [SerializeField] private float _moveDuration;
        [SerializeField] private float _pauseDuration;

        private bool _stop;
        private bool _inPause;
        private bool _return;
        private float _startTime;
        private float _startSideTime;
        private float _direction;

        private void Init()
        {
            _stop = false;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            StartPause();
        }

        private void StartPause()
        {
            _inPause = true;
            _return = false;
            _startTime = Time.time;
        }

        public void Stop()
        {
            _stop = true;
            StartReturn();
        }

        private void StartMoving()
        {
            _inPause = false;
            _startTime = Time.time;
            _direction = 1;
            // Backdating the side timer by half a side makes the first swing half as long, which
            // keeps the rocking centred on upright. With a speed of 40 and a side of 0.5, it
            // swings to +10 and then down to -10 degrees.
            _startSideTime = _startTime - (_sideDuration / 2.0f);
        }

        private void StartReturn()
        {
            _return = true;
            float zRotation = transform.rotation.eulerAngles.z;
            // eulerAngles.z lies in 0..360. Mapping values above 180 to negatives gives a signed
            // tilt, so 350 becomes -10, and the return direction takes the opposite sign.
            if (zRotation > 180.0f)
                zRotation = -360.0f + zRotation; 
            _direction = -Mathf.Sign(zRotation);
        }

        private void StartSide()
        {
            _startSideTime = Time.time;
            _direction *= -1;
        }

        private void OnEnable()
        {
            Init();
        }

        private void LateUpdate()
        {
            if (_stop)
            {
                if (_return)
                    DoReturn();
                return;
            }
            if(_return)
            {
                // The move timer has already expired at this point, so the checks below re-run
                // StartReturn each frame, recomputing the direction from the current tilt. This
                // continues until DoReturn reaches upright and StartPause clears _return.
                DoReturn();
            }
            if (_inPause)
            {
                if (Time.time - _startTime > _pauseDuration)
                    StartMoving();
                return;
            }
            if (Time.time - _startTime > _moveDuration)
            {
                StartReturn();
                return;
            }
            if (Time.time - _startSideTime > _sideDuration)
                StartSide();
            transform.Rotate(0.0f, 0.0f, _speed * Time.deltaTime * _direction);
        }

        private void DoReturn()
        {
            float zRotation = transform.rotation.eulerAngles.z;
            if (zRotation > 180.0f)
                zRotation = -360.0f + zRotation;
            // A tilt within ±0.1 degrees counts as upright. Otherwise, a step that would cross
            // zero is replaced by snapping to identity, so the gift does not rotate past upright.
            if (-0.1f < zRotation && zRotation <= 0.1f)
            {
                transform.localRotation = Quaternion.identity;
                StartPause();
                return;
            }
            float amount = _speed * Time.deltaTime * _direction;
            if ((_direction > 0.0f && zRotation + amount < 0.0f) ||
                (_direction < 0.0f && zRotation + amount > 0.0f))
            {
                transform.localRotation = Quaternion.identity;
                StartPause();
            }
            else
                transform.Rotate(0.0f, 0.0f, _speed * Time.deltaTime * _direction);
        }
    }
}
