/*
 * Small pooled particle that drifts and fades, sized relative to a board cell. Init parents it,
 * records the direction and starts the animations. InitAnim rebinds the X and Y position channels
 * once, so animated values in cell units become positions, with X mirrored when going left. The X
 * move ends with Release.
 */
using System;
using UnityEngine;
using CustomAnim;

namespace ixvito
{
    public class TreasureParticle : CustomParticle
    {
        [SerializeField]
        MyRenderer _renderer;
        [SerializeField, Range(0.0f, 1.0f)]
        float _sizeRatio;
        [SerializeField]
        int _depth;
        [SerializeField]
        AnimComponent2D _moveAnimComp;
        [SerializeField]
        AnimConfig _moveX;
        [SerializeField]
        AnimConfig _moveY;
        [SerializeField]
        RendererFade _rendererFade;
        [SerializeField]
        AnimConfig _fade;

        bool _goLeft;

        public void Init(Transform parent, bool goLeft)
        {
            transform.parent = parent;
            _goLeft = goLeft;
            
            // The sprite is square, so a cell of 1.2 with a ratio of 0.5 gives 0.6 by 0.6.
            _renderer.Size = Vector2.one * CustomTools.MonoSingleton<GameBoard>.instance.cellSize * _sizeRatio;

            StartAnim();
        }
        void StartAnim()
        {
            InitAnim();
            // Only the X move carries the Release callback; the Y move and the fade have none.
            _moveAnimComp.localPosition.x.StartAnimAt(_moveX, 0f, Release);
            _moveAnimComp.localPosition.y.StartAnimAt(_moveY, 0f);

            _rendererFade.fade.value = 1f;
            _rendererFade.fade.StartAnimAt(_fade, 0f);
        }

        void InitAnim()
        {
            // Bindings are installed once per component, and isOverrided prevents repeated
            // overwrites.
            if(!_moveAnimComp.localPosition.x.isOverrided)
            {
                // The lambda reads _goLeft each time it runs, so a later Init with another
                // direction takes effect without rebinding.
                Action<float> modX = (x) =>
                {
                    // A value of 0.5 with a cell of 2 becomes 1, or -1 when going left.
                    x *= CustomTools.MonoSingleton<GameBoard>.instance.cellSize;
                    Vector3 pos = _moveAnimComp.transform.localPosition; 
                    float transormation = _goLeft ? -1f : 1f;
                    pos.x = x * transormation;
                    _moveAnimComp.transform.localPosition = pos;
                };

                Action<float> modY = (y) =>
                {
                    y *= CustomTools.MonoSingleton<GameBoard>.instance.cellSize;
                    Vector3 pos = _moveAnimComp.transform.localPosition;
                    pos.y = y;
                    _moveAnimComp.transform.localPosition = pos;
                };

                _moveAnimComp.localPosition.x.OverwriteBinding(modX);
                _moveAnimComp.localPosition.y.OverwriteBinding(modY);
            }
        }

        public override void OnRelease()
        {
            // All three animations are stopped before the base release.
            _moveAnimComp.localPosition.x.Stop(false);
            _moveAnimComp.localPosition.y.Stop(false);
            _rendererFade.fade.Stop(false);
            base.OnRelease();
        }
    }

}
