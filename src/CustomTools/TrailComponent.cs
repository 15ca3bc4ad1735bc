/*
 * Holds trail settings and the TrailMesh handle that the TrailManager returns for it. The
 * component registers on enable and unregisters on disable, and Listen does either one on demand.
 */
using UnityEngine;

namespace CustomTools {
    public class TrailComponent : MonoBehaviour {

        [SerializeField]
        AnimationCurve _curve;

        [SerializeField]
        Gradient _gradient;

        [Header("Specs")]
        [SerializeField]
        float _lifeTime = 1;
        [SerializeField]
        float _minDistance = 0.01f;
        [SerializeField]
        float _startWidth = 2;

        TrailMesh _mesh = null;

        public float lifeTime {
            get {
                return _lifeTime;
            }
        }

        public float startWidth {
            get {
                return _startWidth;
            }
        }

        public float minDistance {
            get {
                return _minDistance;
            }
        }

        public Gradient gradient {
            get {
                return _gradient;
            }
        }

        public AnimationCurve curve {
            get {
                return _curve;
            }
        }
        void OnEnable() {
            Register();
        }

        void OnDisable() {
            Unregister();
        }

        void Register() {
            if(TrailManager.instance == null) {
                Debug.LogWarning("No TrailManager was found in the scene");
                return;
            }
            // Releases any earlier mesh first, so a repeated Register or Listen(true) hands back
            // the old handle before _mesh is replaced.
            Unregister();
            _mesh = TrailManager.instance.Register(this);
        }

        void Unregister() {
            // internalInstance reads the cache without a scene search. Once the manager has been
            // destroyed its cache is null, and nothing is sent.
            if(_mesh == null || TrailManager.internalInstance == null) {
                return;
            }
            TrailManager.instance.Unregister(_mesh);
        }
        public void Listen(bool listen) {
            if(listen) {
                Register();
            }
            else {
                Unregister();
            }
        }
    }
}
