/*
 * Defines a pooled particle base that registers itself with ParticleCleaner while in use and can
 * be sent back to its pool by the cleaner. The forbidden-input marker built on it sizes itself to
 * the board cell and releases itself when its fade ends.
 */
using System;
using CustomAnim;
using CustomTools;
using MemoryManagement;
using UnityEngine;

namespace ixvito
{
    public abstract class CustomParticle : UnityPoolObject, ICleanableParticle
    {
        /// <summary>
        /// Registration happens on every take from the pool, matched by unregistration in
        /// OnRelease.
        /// </summary>
        protected internal override void OnPreUsing()
        {
            base.OnPreUsing();

            ParticleCleaner.instance.Register(this);
        }

        public override void OnRelease()
        {
            ParticleCleaner.instance.Unregister(this);

            base.OnRelease();
        }

        public void Clean()
        {
            Release();
        }
    }

    public class ForbiddenInputParticle : CustomParticle
    {
        [SerializeField, Range(0f, 2f)] float _sizeRatio;
        [SerializeField] MyRenderer _renderer;

        [SerializeField] AnimConfig _fadeConfig;
        [SerializeField] RendererFade _fadeAnim;

        [SerializeField] AnimConfig _scaleConfig;
        [SerializeField] AnimComponent2D _anim;

        /// <summary>
        /// The fade runs from 0 and calls Clean when it ends, so the marker returns to its pool by
        /// itself; the scale animation runs alongside it.
        /// </summary>
        public void StartAnim(Vector3 position)
        {
            transform.position = position;
            SetSize();

            _fadeAnim.fade.StartAnimAt(_fadeConfig, 0f, Clean);
            _anim.scale.StartAnimAt(_scaleConfig);
        }

        void SetSize()
        {
            // Example: ratio 0.5 on a cell of size 2 gives a 1 by 1 marker.
            float size = _sizeRatio * GameBoard.instance.cellSize;
            _renderer.Size = Vector2.one * size;
        }

        /// <summary>
        /// Both animations are stopped on release, so an early clean cannot leave them running on a
        /// pooled object.
        /// </summary>
        public override void OnRelease()
        {
            base.OnRelease();

            _fadeAnim.fade.Stop(false);
            _anim.scale.Stop(false);
        }
    }
}
