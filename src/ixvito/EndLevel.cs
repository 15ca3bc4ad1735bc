/*
 * Closes the end-level pan and shows the banner and the level selector on any frame the primary
 * mouse button is held down, or when QuitScreen is called directly.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class EndLevel : MonoBehaviour
    {
        [SerializeField]
        Pan _endLevel;

        [SerializeField]
        Pan _levelSelector;

        [SerializeField]
        Pan _banner;

        void Update()
        {
            if(Input.GetMouseButton(0))
            {
                QuitScreen();
            }
        }

        public void QuitScreen()
        {
            _endLevel.gameObject.SetActive(false);

            _banner.gameObject.SetActive(true);
            _levelSelector.gameObject.SetActive(true);
        }
    }
}
