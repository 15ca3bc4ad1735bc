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
                Vector2 t_screenPos = Camera.main.ScreenToWorldPoint(_toFollow.position);
                transform.position = new Vector3(t_screenPos.x, t_screenPos.y, transform.position.z);
            }
        }
	}
}
