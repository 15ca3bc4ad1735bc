/*
 * Pooled shadow sprite for a bubble, placed at a fixed depth. Its StartBubbleAnim is driven
 * through the InitAnim, StartAnim and StopAnim wrappers. OnRelease stops that animation before the
 * base release.
 */
using UnityEngine;

namespace ixvito
{
    public class ShadowBubble : MemoryManagement.UnityPoolObject
    {
        [SerializeField]
        float _depth;

        [SerializeField]
        MyRenderer _renderer;
        [SerializeField]
        StartBubbleAnim _startAnim;

        public void InitRenderer(Vector2 position, Vector2 size)
        {
            // X and Y come from the caller, and Z from _depth, so every shadow sits at the same
            // depth.
            Vector3 pos3D = new Vector3(position.x, position.y, _depth);
            transform.position = pos3D;
            _renderer.Size = size;
        }

        public void InitAnim()
        {
            _startAnim.Init();
        }

        public void StartAnim(float delay)
        {
            _startAnim.StartAnim(delay);
        }

        public void StopAnim()
        {
            _startAnim.StopAnim();
        }

        public override void OnRelease()
        {
            StopAnim();
            base.OnRelease();
        }
    }
}
