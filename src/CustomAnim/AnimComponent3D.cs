/*
 * Exposes a transform's position, local position, local scale and world and local rotation as
 * animatable 3D values. Every wrapper pairs one getter with an x, y and z setter. Each setter
 * reads the current vector, replaces one component and writes the whole value back, so the other
 * axes are untouched. Wrappers are built lazily by their properties or eagerly through InitAll,
 * and all close over this component's transform. Rotations are handled as Euler angles in degrees
 * and converted to a quaternion on every write.
 */
using System;
using UnityEngine;
using CustomTools;

namespace CustomAnim
{
    public class AnimComponent3D : MonoBehaviour
    {
        [SerializeField] AnimVector3 _localPosition;
        [SerializeField] AnimVector3 _position;
        [SerializeField] AnimVector3 _scale;
        /// <summary>
        /// The rotation wrappers are not marked for serialization, unlike the three vector wrappers
        /// above.
        /// </summary>
        AnimRotation _rotation;
        AnimRotation _localRotation;

        /// <summary>
        /// The first read creates the wrapper; later reads reuse it.
        /// </summary>
        public AnimVector3 localPosition
        {
            get
            {
                if (_localPosition == null)
                    InitLocalPosition();
                return _localPosition;
            }
        }

        public AnimVector3 position
        {
            get
            {
                if (_position == null)
                    InitPosition();
                return _position;
            }
        }

        public AnimVector3 scale
        {
            get
            {
                if (_scale == null)
                    InitScale();
                return _scale;
            }
        }

        public AnimRotation rotation
        {
            get
            {
                if (_rotation == null)
                    InitRotation();
                return _rotation;
            }
        }

        public AnimRotation localRotation
        {
            get
            {
                if (_localRotation == null)
                    InitLocalRotation();
                return _localRotation;
            }
        }

        /// <summary>
        /// Replaces all five wrappers; wrappers handed out before still act on the same transform.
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
            // Read-modify-write is needed because localPosition hands back a struct copy, and the
            // compiler rejects assigning to a component of that returned copy.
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
            Action<float> SetZ = (z) =>
            {
                Vector3 pos = transform.localPosition;
                pos.z = z;
                transform.localPosition = pos;
            };
            // The getter and setters all read transform.localPosition at call time, so a wrapper
            // always sees the current value even if something else moved the object.
            Func<Vector3> GetPos = () => transform.localPosition;
            _localPosition = new AnimVector3(GetPos, SetX, SetY, SetZ);
        }

        /// <summary>
        /// Writes through transform.position, which Unity converts into the parent's space.
        /// </summary>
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
            Action<float> SetZ = (z) =>
            {
                Vector3 pos = transform.position;
                pos.z = z;
                transform.position = pos;
            };
            // The getter returns the full Vector3, unlike the 2D component, which drops z.
            Func<Vector3> GetPos = () => transform.position;
            _position = new AnimVector3(GetPos, SetX, SetY, SetZ);
        }

        /// <summary>
        /// Scale works on localScale on all three axes.
        /// </summary>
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
            Action<float> SetZ = (z) =>
            {
                Vector3 scale = transform.localScale;
                scale.z = z;
                transform.localScale = scale;
            };
            Func<Vector3> GetScale = () => transform.localScale;
            _scale = new AnimVector3(GetScale, SetX, SetY, SetZ);
        }

        void InitRotation()
        {
            // Each axis setter starts from transform.eulerAngles, so the other two angles are
            // whatever Unity reports for the current rotation. Euler triples are not unique, so
            // the values read back may differ from those written while describing the same
            // rotation.
            Action<float> SetX = (x) =>
            {
                Vector3 rotation = transform.eulerAngles;
                rotation.x = x;
                transform.rotation = Quaternion.Euler(rotation);
            };
            Action<float> SetY = (y) =>
            {
                Vector3 rotation = transform.eulerAngles;
                rotation.y = y;
                transform.rotation = Quaternion.Euler(rotation);
            };
            Action<float> SetZ = (z) =>
            {
                Vector3 rotation = transform.eulerAngles;
                rotation.z = z;
                transform.rotation = Quaternion.Euler(rotation);
            };
            Func<Vector3> GetEulerRotation = () => transform.eulerAngles;
            _rotation = new AnimRotation(GetEulerRotation, SetX, SetY, SetZ);
        }

        /// <summary>
        /// Same scheme as InitRotation but on localEulerAngles and localRotation, so angles are
        /// relative to the parent.
        /// </summary>
        void InitLocalRotation()
        {
            Action<float> SetX = (x) =>
            {
                Vector3 rotation = transform.localEulerAngles;
                rotation.x = x;
                transform.localRotation = Quaternion.Euler(rotation);
            };
            Action<float> SetY = (y) =>
            {
                Vector3 rotation = transform.localEulerAngles;
                rotation.y = y;
                transform.localRotation = Quaternion.Euler(rotation);
            };
            Action<float> SetZ = (z) =>
            {
                Vector3 rotation = transform.localEulerAngles;
                rotation.z = z;
                transform.localRotation = Quaternion.Euler(rotation);
            };
            Func<Vector3> GetEulerRotation = () => transform.localEulerAngles;
            _localRotation = new AnimRotation(GetEulerRotation, SetX, SetY, SetZ);
        }
    }
}
