// Stand-in for the Unity engine (UnityEngine): Rigidbody2D and Physics2D without collisions (in each
// fixed step a dynamic body gains Physics2D.gravity and its forces, then moves its transform), and
// colliders kept as plain settings.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private bool _isKinematic;
        private Vector2 _velocity;
        private Vector2 _force;

        public Vector2 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        // As in Unity, a body made kinematic stops.
        public bool isKinematic
        {
            get { return _isKinematic; }
            set
            {
                if (value && !_isKinematic)
                {
                    _velocity = Vector2.zero;
                }
                _isKinematic = value;
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                _velocity += force;
            }
            else
            {
                _force += force;
            }
        }

        internal static void Simulate(float dt)
        {
            foreach (Component c in EngineLoop._components.ToArray())
            {
                Rigidbody2D body = c as Rigidbody2D;
                if (body != null && !body._destroyed && body.isLive)
                {
                    if (!body._isKinematic)
                    {
                        // This stub has no mass or gravity scale, so force, impulse and gravity
                        // act as on a Unity body with mass 1 and gravity scale 1.
                        body._velocity += (Physics2D.gravity + body._force) * dt;
                    }
                    body._force = Vector2.zero;
                    body.transform.position += (Vector3)(body._velocity * dt);
                }
            }
        }
    }

    public class Collider : Component
    {
        [SerializeField] private bool _isTrigger;

        public bool isTrigger
        {
            get { return _isTrigger; }
            set { _isTrigger = value; }
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] private Vector3 _size = Vector3.one;
        [SerializeField] private Vector3 _center;

        public Vector3 size
        {
            get { return _size; }
            set { _size = value; }
        }

        public Vector3 center
        {
            get { return _center; }
            set { _center = value; }
        }
    }
}
