// Stand-in for the Unity engine (UnityEngine): an orthographic Camera that converts between screen,
// viewport and world points from its transform; nothing is rendered.
namespace UnityEngine
{
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] private float _orthographicSize = 5f;
        [SerializeField] private DepthTextureMode _depthTextureMode;

        /// <summary>
        /// With no active, enabled camera tagged MainCamera this falls back to the first active,
        /// enabled camera, whereas Unity returns null.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Component c in EngineLoop._components)
                {
                    Camera camera = c as Camera;
                    if (camera != null && camera.isActiveAndEnabled)
                    {
                        if (camera._gameObject.tag == "MainCamera")
                        {
                            return camera;
                        }
                        first = first ?? camera;
                    }
                }
                return first;
            }
        }

        public float orthographicSize
        {
            get { return _orthographicSize; }
            set { _orthographicSize = value; }
        }

        /// <summary>
        /// Unity's aspect is public and settable; here it is private and always Screen.width over
        /// Screen.height.
        /// </summary>
        private float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        public DepthTextureMode depthTextureMode
        {
            get { return _depthTextureMode; }
            set { _depthTextureMode = value; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float x = (position.x / Screen.width * 2f - 1f) * _orthographicSize * aspect;
            float y = (position.y / Screen.height * 2f - 1f) * _orthographicSize;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = (local.x / (_orthographicSize * aspect) + 1f) * 0.5f * Screen.width;
            float y = (local.y / _orthographicSize + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }
    }
}
