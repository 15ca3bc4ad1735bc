/*
 * Plays a bomb bubble's death effect. It moves the eyes offsetEyes above the bubble center, spawns
 * a pooled death particle scaled for one board cell, slides the eyes along Y and fades them out.
 * The eye sprite takes the Bomb bubble size at life 1. OnRelease stops the move and fade
 * animations.
 */
using UnityEngine;
using CustomAnim;

namespace ixvito
{
    public class BubbleBombDeath : CustomParticle
    {
        [SerializeField]
        ParticleSystem _deathPrefab = null;
        [SerializeField]
        MyRenderer _eyesRenderer = null;
        [SerializeField]
        AnimConfig _eyesMoveConfigModel = null;
        AnimConfig _eyesMoveConfigInstance = null;
        [SerializeField]
        AnimComponent2D _eyesAnim = null;
        [SerializeField]
        AnimConfig _eyesFade = null;
        [SerializeField]
        RendererFade _rendererFade = null;

        ParticleSystem _deathParticle;

        public void StartDeath(Vector3 bubbleCenter, float offsetEyes)
        {
            transform.position = bubbleCenter;
            
            Vector3 pos = _eyesRenderer.transform.position;
            // Only the world Y of the eyes is changed; their X and Z keep whatever they held
            // before.
            pos.y = bubbleCenter.y + offsetEyes;
            _eyesRenderer.transform.position = pos;

            StartParticles();
            StartMoveAnim(offsetEyes);
            StartFadeAnim();
        }
        
        void StartMoveAnim(float offsetEyes)
        {
            if (_eyesMoveConfigInstance == null)
            {
                _eyesMoveConfigInstance = CustomTools.MonoSingleton<AnimationManager>.instance.GetAnimConfig();
            }
            _eyesMoveConfigInstance.Copy(_eyesMoveConfigModel, true);
            // The right side is evaluated first, so the model target is multiplied by (cellSize -
            // offsetEyes): a target of 2 with a cell of 1.0 and an offset of 0.2 gives 1.6. The
            // instance was just recopied from the model, so this never compounds across deaths.
            _eyesMoveConfigInstance.target[0] *= CustomTools.MonoSingleton<GameBoard>.instance.cellSize - offsetEyes;

            // The animated local position restarts at zero on each death.
            _eyesAnim.localPosition.value = Vector2.zero;
            float bubbleSize = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetBubbleSize( EBubbleType.Bomb, 1);
            _eyesRenderer.Size = new Vector2(bubbleSize, bubbleSize);
            _eyesAnim.localPosition.y.StartAnimAt(_eyesMoveConfigInstance, 0f);
        }

        void StartFadeAnim()
        {
            _rendererFade.fade.value = 1f;
            _rendererFade.fade.StartAnimAt(_eyesFade, 0f, Clean);
        }

        void StartParticles()
        {
            GameObject next = CFX_SpawnSystem.GetNextObject(_deathPrefab.gameObject, true);
            _deathParticle = next.GetComponent<ParticleSystem>();
            // Three times the scale the ParticleScaler reports for a single cell.
            _deathParticle.transform.localScale = CustomTools.MonoSingleton<ParticleScaler>.instance.GetScaleForOneCase() * 3;
            // X and Y follow the bubble, and Z is moved to the shared particle depth.
            Vector3 particlePosition = transform.position; particlePosition.z = CustomTools.MonoSingleton<ParticleScaler>.instance.particleDepth;
            _deathParticle.transform.position = particlePosition;
        }

        public override void OnRelease()
        {
            base.OnRelease();
            _eyesAnim.localPosition.y.Stop(false);
            _rendererFade.fade.Stop(false);
        }
    }

}
