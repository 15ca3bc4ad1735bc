/*
 * Wraps a particle system as a pooled object. Each time it is taken from the pool, it can be
 * rescaled to one board cell and started. ParticleManager reads handleDestruction to decide
 * whether to track the box and release it when its particles die out.
 */
using CustomTools;
using MemoryManagement;
using UnityEngine;

namespace ixvito
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleBox : UnityPoolObject
    {
        ParticleSystem _particleSystem;

        /// <summary>
        /// Cached on first use; RequireComponent guarantees the component exists.
        /// </summary>
        public ParticleSystem particleSystem
        {
            get
            {
                if (_particleSystem == null)
                {
                    _particleSystem = GetComponent<ParticleSystem>();
                }

                return _particleSystem;
            }
        }

        [SerializeField, Header("Particle")] Vector3 _scaleModifier = Vector3.one;

        [SerializeField] bool _playOnStart = true;
        [SerializeField] bool _autoResize = true;

        [SerializeField] bool _handleDestruction = true;

        public bool handleDestruction { get { return _handleDestruction; } }

        /// <summary>
        /// Scaling and playback happen before the base pre-use step.
        /// </summary>
        protected internal override void OnPreUsing()
        {
            if (_autoResize)
            {
                Resize();
            }

            if (_playOnStart)
            {
                particleSystem.Play();
            }

            base.OnPreUsing();
        }

        /// <summary>
        /// Per-axis product of the one-cell scale and the modifier. Example: one-cell scale 0.2 on
        /// each axis and modifier (1, 2, 1) give (0.2, 0.4, 0.2).
        /// </summary>
        void Resize()
        {
            Vector3 newScale = ParticleScaler.instance.GetScaleForOneCase();

            newScale.x *= _scaleModifier.x;
            newScale.y *= _scaleModifier.y;
            newScale.z *= _scaleModifier.z;

            transform.localScale = newScale;
        }

        public override void OnRelease()
        {
            particleSystem.Stop();

            base.OnRelease();
        }
    }
}
