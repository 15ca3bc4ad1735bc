/*
 * Exposes a GameObject's 2D transform channels as animatable values, each built from a getter and
 * per-axis setters that close over this component's transform. Each wrapper is created lazily the
 * first time its property is read, or all at once through InitAll. Setters read the current
 * vector, change one axis and write it back, so animating x leaves y and z as they were and
 * separate axes can be driven independently.
 */
using System;
using UnityEngine;
using CustomTools;

namespace CustomAnim
{
    public class AnimComponent2D : MonoBehaviour
    {
        [SerializeField][UnityReadOnly] AnimVector2 _localPosition;
        [UnityReadOnly][SerializeField] AnimVector2 _position;
        [UnityReadOnly][SerializeField] AnimVector2 _scale;
        [SerializeField][UnityReadOnly] AnimAngle _rotation;
        [UnityReadOnly][SerializeField] AnimFloat _localRotation;

        /// <summary>
        /// The first read builds the wrapper; later reads return the same instance.
        /// </summary>
        public AnimVector2 localPosition
        {
            get
            {
                if (_localPosition == null)
                    InitLocalPosition();
                return _localPosition;
            }
        }

        public AnimVector2 position
        {
            get
            {
                if (_position == null)
                    InitPosition();
                return _position;
            }
        }

        public AnimVector2 scale
        {
            get
            {
                if (_scale == null)
                    InitScale();
                return _scale;
            }
        }

        public AnimAngle rotation
        {
            get
            {
                if (_rotation == null)
                    InitRotation();
                return _rotation;
            }
        }

        public AnimFloat localRotation
        {
            get
            {
                if (_localRotation == null)
                    InitLocalRotation();
                return _localRotation;
            }
        }

        /// <summary>
        /// Rebuilds every wrapper and replaces any already created. References obtained earlier
        /// still drive the transform, but they are no longer the ones the properties return.
        /// </summary>
        public void InitAll()
        {
            InitLocalPosition();
            InitPosition();
            InitScale();
            InitRotation();
            InitLocalRotation();
        }

        void InitLocalPosition()
        {
            // Transform.localPosition returns a struct copy, so the axis is changed on a local
            // copy and the whole vector is assigned back.
            Action<float> SetX = (x) =>
            {
                Vector3 pos = transform.localPosition;
                pos.x = x;
                transform.localPosition = pos;
            };
            Action<float> SetY = (y) =>
            {
                Vector3 pos = transform.localPosition;
                pos.y = y;
                transform.localPosition = pos;
            };
            // The Vector3 converts implicitly to Vector2, dropping z.
            Func<Vector2> GetPos = () => transform.localPosition;
            _localPosition = new AnimVector2(GetPos, SetX, SetY);
        }

        void InitPosition()
        {
            Action<float> SetX = (x) =>
            {
                Vector3 pos = transform.position;
                pos.x = x;
                transform.position = pos;
            };
            Action<float> SetY = (y) =>
            {
                Vector3 pos = transform.position;
                pos.y = y;
                transform.position = pos;
            };
            // World-space counterpart of the local position; writes go through transform.position,
            // so the parent's transform applies.
            Func<Vector2> GetPos = () => transform.position;
            _position = new AnimVector2(GetPos, SetX, SetY);
        }

        void InitScale()
        {
            Action<float> SetX = (x) =>
            {
                Vector3 scale = transform.localScale;
                scale.x = x;
                transform.localScale = scale;
            };
            Action<float> SetY = (y) =>
            {
                Vector3 scale = transform.localScale;
                scale.y = y;
                transform.localScale = scale;
            };
            // Scale reads and writes localScale.
            Func<Vector2> GetScale = () => transform.localScale;
            _scale = new AnimVector2(GetScale, SetX, SetY);
        }

        void InitRotation()
        {
            // Only z is animated in 2D. The full Euler set is read, z is replaced and the
            // quaternion is rebuilt, so x and y come back as Euler reports them.
            Action<float> SetZ = (z) =>
            {
                Vector3 rotation = transform.rotation.eulerAngles;
                rotation.z = z;
                transform.rotation = Quaternion.Euler(rotation);
            };
            Func<float> GetRotation = () => transform.rotation.eulerAngles.z;
            _rotation = new AnimAngle(GetRotation, SetZ);
        }

        void InitLocalRotation()
        {
            Action<float> SetZ = (z) =>
            {
                Vector3 rotation = transform.localRotation.eulerAngles;
                rotation.z = z;
                transform.localRotation = Quaternion.Euler(rotation);
            };
            Func<float> GetRotation = () => transform.localRotation.eulerAngles.z;
            // Local rotation is wrapped as a plain AnimFloat, whereas world rotation uses
            // AnimAngle.
            _localRotation = new AnimFloat(GetRotation, SetZ);
        }
    }
}
