/*
 * Virus bubble view. It plays a particle on every hit and, once no longer alive, runs a scale die
 * animation. Its eyes hang under the body animation's transform, so they follow the body's motion.
 * While the die animation runs, toRemove reports false until EndDieAnim clears the dying flag.
 */
using UnityEngine;
using CustomAnim;

namespace ixvito
{
    public class BubbleVirus : BubbleBase
    {
        /// <summary>
        /// Eyes are parented to the animated body instead of the default parent.
        /// </summary>
        protected override Transform eyesParent { get { return _bodyAnim.transform; } }
        public override bool toRemove
        {
            get
            {
                // Removal waits for the die animation: true only when the base agrees and no die
                // animation is running.
                return base.toRemove
                    && !_isDying;
            }
        }

        [SerializeField]
        MyRenderer _bodyRenderer = null;
        [SerializeField]
        BodyAnim _bodyAnim = null;
        [SerializeField]
        AnimConfig _dieAnim = null;
        /// <summary>
        /// Name passed to ParticleManager.GetFreeParticle on every hit.
        /// </summary>
        [SerializeField]
        string _particleName = "water";

        bool _isDying;

        protected override EBubbleBase ConstructBubble()
        {
            return new EBubbleVirus();
        }

        protected override void OnInit()
        {
            // Clears the dying flag and the body scale so each init starts fresh.
            _isDying = false;
            _bodyAnim.transform.localScale = Vector3.one;
        }

        public override void StartAnims()
        {
            if (_bodyAnim != null
                && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.instance != null)
            {
                _bodyAnim.StartAnim();
            }
        }

        public override void StopAnims()
        {
            // Both checks use internalInstance, not instance.
            if (_bodyAnim != null
                && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.internalInstance != null)
            {
                _bodyAnim.StopAnim();
            }

            // Also stops the scale animation that StartDieAnim runs.
            if (_startBubbleAnim != null
                && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.internalInstance != null)
            {
                _startBubbleAnim.anim.scale.Stop(false);
            }

        }

        protected override void SetSpriteSize()
        {
            float cellSize = CustomTools.MonoSingleton<GameBoard>.instance.cellSize;
            Vector2 spriteSize = new Vector2(cellSize, cellSize);
            _bodyRenderer.Size = spriteSize * CustomTools.MonoSingleton<BubbleLibrary>.instance.bodyMechanicScale;
        }

        protected override void SetColor()
        {
            _bodyRenderer.Color = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
        }

        protected override bool __OnHitFromToken(IBubbleToken token)
        {
            EBubbleVirus virus = _ebubble as EBubbleVirus;
            bool dead = virus.TakeDamage(token.damage);
            // The life display and particle run on every hit, including the killing one.
            ApplyLifeChange();
            PlayParticle();
            // The die animation is chosen from the base alive property, not from the dead result.
            if (!alive)
                StartDieAnim();

            return dead;
        }

        void StartDieAnim()
        {
            _isDying = true;
            // EndDieAnim is handed to the scale animation as its callback and clears the flag.
            _startBubbleAnim.anim.scale.StartAnim(_dieAnim, 0f, EndDieAnim);
        }

        void EndDieAnim()
        {
            _isDying = false;
        }

        protected override bool __OnHitFromTouch()
        {
            EBubbleVirus virus = _ebubble as EBubbleVirus;
            bool dead = virus.TakeDamage(1);
            ApplyLifeChange();
            PlayParticle();
            if (!alive)
                StartDieAnim();

            return dead;
        }

        private void PlayParticle()
        {
            ParticleBox particle = CustomTools.MonoSingleton<ParticleManager>.instance.GetFreeParticle(_particleName);

            var position = transform.position;
            // X and Y come from the bubble, and Z is set to the shared particle depth.
            particle.transform.position = new Vector3(position.x,
                                                        position.y,
                                                        CustomTools.MonoSingleton<ParticleScaler>.instance.particleDepth);
        }

        public override void OnRelease()
        {
            StopAnims();
            base.OnRelease();
        }

    }

}
