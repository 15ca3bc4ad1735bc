/*
 * Shows or hides its own GameObject; Wanted_Main displays it while each round waits to start and
 * hides it when play begins.
 */
using UnityEngine;

namespace ixvito
{
	public class Wanted_Shadow : MonoBehaviour
	{
        [SerializeField]
        private MyMask _mask;

        public void Init(Vector2 center, float radius)
        { }

        public void Display()
        {
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
	}
}
