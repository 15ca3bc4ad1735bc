/*
 * Sets the mode label to the literal text "Classic" when the flag is true and "Story" otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    public class GlobalModeUi : MonoBehaviour
    {
        [SerializeField]
        Text _textMode = null;

        public void Set(bool isClassicMode)
        {
            if (isClassicMode)
            {
                _textMode.text = "Classic";
            }
            else
            {
                _textMode.text = "Story";
            }
        }
    }
}
