/*
 * Sets this object's whole world rotation to a Y-axis turn: the classic angle when the flag is
 * true, the story angle otherwise.
 */
using UnityEngine;

namespace ixvito
{
    public class HomeArrow : MonoBehaviour
    {
        [SerializeField]
        float _classicRotation = 0;

        [SerializeField]
        float _storyRotation = 0;

        public void Set(bool isClassicMode)
        {
            if (isClassicMode)
            {
                transform.rotation = Quaternion.Euler(0, _classicRotation, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, _storyRotation, 0);
            }
        }
    }
}
