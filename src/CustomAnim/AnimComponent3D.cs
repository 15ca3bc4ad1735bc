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
        AnimRotation _rotation;
        AnimRotation _localRotation;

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
            Func<Vector3> GetPos = () => transform.localPosition;
            _localPosition = new AnimVector3(GetPos, SetX, SetY, SetZ);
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
            Action<float> SetZ = (z) =>
            {
                Vector3 pos = transform.position;
                pos.z = z;
                transform.position = pos;
            };
            Func<Vector3> GetPos = () => transform.position;
            _position = new AnimVector3(GetPos, SetX, SetY, SetZ);
        }

        void InitScale()
        {
            Action<float> SetX = (x) =>
            {
                Vector3 pos = transform.localScale;
                pos.x = x;
                transform.localScale = pos;
            };
            Action<float> SetY = (y) =>
            {
                Vector3 pos = transform.localScale;
                pos.y = y;
                transform.localScale = pos;
            };
            Action<float> SetZ = (z) =>
            {
                Vector3 pos = transform.localScale;
                pos.z = z;
                transform.localScale = pos;
            };
            Func<Vector3> GetScale = () => transform.localScale;
            _scale = new AnimVector3(GetScale, SetX, SetY, SetZ);
        }

        void InitRotation()
        {
            Action<float> SetX = (x) =>
            {
                Vector3 pos = transform.eulerAngles;
                pos.x = x;
                transform.rotation = Quaternion.Euler(pos);
            };
            Action<float> SetY = (y) =>
            {
                Vector3 pos = transform.eulerAngles;
                pos.y = y;
                transform.rotation = Quaternion.Euler(pos);
            };
            Action<float> SetZ = (z) =>
            {
                Vector3 pos = transform.eulerAngles;
                pos.z = z;
                transform.rotation = Quaternion.Euler(pos);
            };
            Func<Vector3> GetEulerRotation = () => transform.eulerAngles;
            _rotation = new AnimRotation(GetEulerRotation, SetX, SetY, SetZ);
        }

        void InitLocalRotation()
        {
            Action<float> SetX = (x) =>
            {
                Vector3 pos = transform.localEulerAngles;
                pos.x = x;
                transform.localRotation = Quaternion.Euler(pos);
            };
            Action<float> SetY = (y) =>
            {
                Vector3 pos = transform.localEulerAngles;
                pos.y = y;
                transform.localRotation = Quaternion.Euler(pos);
            };
            Action<float> SetZ = (z) =>
            {
                Vector3 pos = transform.localEulerAngles;
                pos.z = z;
                transform.localRotation = Quaternion.Euler(pos);
            };
            Func<Vector3> GetEulerRotation = () => transform.localEulerAngles;
            _localRotation = new AnimRotation(GetEulerRotation, SetX, SetY, SetZ);
        }
    }
}
