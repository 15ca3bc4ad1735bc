/*
 * A home-screen button that also works as a pointing lever. Init snaps its pivot straight toward a
 * point. Target animates its rotation toward a point and then calls onEnd. The press and release
 * overrides track selection around the base button animation.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
    public class HomeLever : GenericButtonAnim
    {
        [SerializeField]
        float _espilon = 0;

        [SerializeField]
        RectTransform _pivot = null;

        [SerializeField]
        float _duration = 0;

        [SerializeField]
        string _curveName = null;

        [SerializeField]
        AnimComponentUI _animUi = null;

        [SerializeField]
        float _acceleration = 0;

        [SerializeField]
        float _startSpeed = 0;
        float _speed = 0;

        System.Action<bool> _onChange = null;

        RectTransform _rectTransform = null;

        bool _isClassicMode = false;
        bool _isSelected = false;

        public void Init(Vector2 targetPoint)
        {
            float targetAngle = GetAngle(targetPoint);
            SetRotation(targetAngle);
        }
        float GetAngle(Vector2 targetPoint)
        {
            // Takes the angle at the pivot between straight up and the point. Results over 180 are
            // shifted down by 360, so 270 becomes -90 while 180 itself stays 180.
            Vector2 vectorPivot = _pivot.position;
            var angle = MathHelper.Angle(vectorPivot, vectorPivot + Vector2.up, targetPoint);

            if(angle > 180)
            {
                angle -= 360;
            }

			return angle;
        }
        public void Target(Vector2 targetPoint, System.Action onEnd)
        {
            float targetAngle = GetAngle(targetPoint);
            // Animates _animUi's rotation, while Init's snap sets the rotation of _pivot directly.
            _animUi.rotation.StartAnim(targetAngle, _duration, 0, onEnd, null, _curveName);
        }
        void SetRotation(float angle)
        {
            _pivot.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
        public override void StartDownAnim()
        {
            _isSelected = true;
            base.StartDownAnim();
        }
        /// <summary>
        /// Clears selection and resets _speed to the start speed before the base release animation
        /// runs.
        /// </summary>
        public override void StartUpAnim(bool clicked, System.Action onEnd)
        {
            _isSelected = false;
            _speed = _startSpeed;
            base.StartUpAnim(clicked, onEnd);
        }
    }
}
