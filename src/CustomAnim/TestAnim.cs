/*
 * Calls StartAnim on the assigned bb object once, in Start.
 */
using UnityEngine;

namespace CustomAnim
{
    public class TestAnim : MonoBehaviour
    {
        [SerializeField]
        private ixvito.BodyAnim bb;

        private void Start()
        {
            bb.StartAnim();
        }
    }
}
