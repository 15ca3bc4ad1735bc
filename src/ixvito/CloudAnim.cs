/*
 * Drifts a UI element around endlessly. Each leg picks a random direction, moves toward a point
 * whose distance is the config target's length times _moveSize, and on arrival picks the next leg.
 * Enable polls every 0.05 s until the AnimationManager is initialised, and disable stops the
 * movement. A private AnimConfig copy is taken once from the manager, so the random targets
 * written into it leave the serialized _moveConfig unchanged.
 */
using System;
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
    [RequireComponent(typeof(AnimComponentUI))]
    public class CloudAnim : MonoBehaviour
    {
        [SerializeField] private AnimConfig _moveConfig;
        [SerializeField] private float _moveSize = 10.0f;

        private AnimConfig _moveInstance;
        private AnimComponentUI _anim;

        private void Awake()
        {
            _anim = GetComponent<AnimComponentUI>();
        }

        public void OnDisable()
        {
            StopAnim();
        }

        public void OnEnable()
        {
            TryToStartAnim();
        }

        private void TryToStartAnim()
        {
            if (AnimationManager.instance.isInit)
            {
                StartAnim();
            }
            else
            {
                // The retry goes through Invoke by method name, so the string must keep matching
                // TryToStartAnim.
                Invoke("TryToStartAnim", 0.05f);
            }
        }

        public void StartAnim()
        {
            if (_moveInstance == null)
            {
                _moveInstance = AnimationManager.instance.GetAnimConfig();
                _moveInstance.Copy(_moveConfig, true);
            }

            StartGoAway();
        }

        private void StartGoAway()
        {
            Vector2 target = GetRandomTarget();
            _moveInstance.target[0] = target.x;
            _moveInstance.target[1] = target.y;
            // Only the first leg gets a random delay in 0..duration, so clouds enabled together
            // begin moving at different times.
            float delay = UnityEngine.Random.Range(0.0f, _moveConfig.duration);
            _anim.anchoredPosition.StartAnim(_moveInstance, delay, GoAway);
        }

        private void GoAway()
        {
            Vector2 target = GetRandomTarget();
            _moveInstance.target[0] = target.x;
            _moveInstance.target[1] = target.y;
            _anim.anchoredPosition.StartAnim(_moveInstance, 0.0f, GoAway);
        }

        private Vector2 GetRandomTarget()
        {
            float angle = UnityEngine.Random.Range(-180.0f, 180.0f);
            Vector2 initTarget = new Vector2(_moveConfig.target[0], _moveConfig.target[1]);
            // Example: a config target of (3, 4) has length 5, and with _moveSize 10 the cloud
            // aims for a point 50 units away at the random angle.
            float dist = initTarget.magnitude * _moveSize;
            Vector2 toFormerPoint = MathHelper.ProjectPoint(transform.position, angle, dist);
            return toFormerPoint - new Vector2(transform.position.x,
                                                            transform.position.y);
        }

        public void StopAnim()
        {
            _anim.anchoredPosition.Stop();
        }
    }
}
