/*
 * Abstract button animation contract: a press-down with a known duration, and a release given a
 * click flag and a completion callback.
 */
using UnityEngine;

namespace MyCollection
{
    public abstract class ButtonAnim : MonoBehaviour
    {
        public abstract float timeDownAnim
        {
            get;
        }

        public abstract void StartDownAnim();

        public abstract void StartUpAnim(bool clicked = false, System.Action onEnd = null);
    }
}
