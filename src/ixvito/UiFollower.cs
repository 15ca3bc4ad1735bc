/*
 * Each frame, while the followed UI element is active in the hierarchy, converts its position from
 * screen to world coordinates and moves this object there, keeping its own z.
 */
using UnityEngine;

namespace ixvito
{
	public class UiFollower : MonoBehaviour
	{
        [SerializeField]
        private RectTransform _toFollow;

        public void Update()
        {
            if (_toFollow.gameObject.activeInHierarchy)
            {
                Vector2 worldPos = Camera.main.ScreenToWorldPoint(_toFollow.position);
                transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
            }
        }
	}
}
