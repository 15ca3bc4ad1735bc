/*
 * Plays the effect left behind when a bubble dies. It spawns a pooled death particle at the
 * bubble's center, slides the bubble's eye texture along Y and fades it out. StartDeath reads the
 * bubble size and cell size from the BubbleLibrary and GameBoard singletons. CustomStartDeath
 * takes them from the caller and may also play a pop voice. Both run particles, move and fade in
 * the same order, and OnRelease stops the two animations the effect started.
 */
using System;
using UnityEngine;
using CustomAnim;

namespace ixvito
{
    public class BubbleBlastDeath : CustomParticle
    {
        [SerializeField]
        ParticleSystem _deathPrefab = null;
        [SerializeField]
        MyRenderer _eyesRenderer = null;
        [SerializeField]
        AnimConfig _eyesMoveConfigModel = null;
        /// <summary>
        /// Per-object move config, fetched from the AnimationManager on first use and overwritten
        /// from the model on every death, so the scaling in StartMoveAnim never accumulates.
        /// </summary>
        AnimConfig _eyesMoveConfigInstance = null;
        [SerializeField]
        AnimComponent2D _eyesAnim = null;
        [SerializeField]
        AnimConfig _eyesFade = null;
        [SerializeField]
        RendererFade _rendererFade = null;

        [Range(0f, 1f), SerializeField]
        float _popVoiceRate;

        ParticleSystem _deathParticle;

        public void StartDeath(Texture2D eyes, Vector3 bubbleCenter)
        {
            _eyesRenderer.Texture = eyes;
            transform.position = bubbleCenter;
            float bubbleSize = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetBubbleSize(EBubbleType.Blast, 1);
            float cellSize = CustomTools.MonoSingleton<GameBoard>.instance.cellSize;

            StartParticles(cellSize);
            StartMoveAnim(bubbleSize);
            StartFadeAnim();
        }

        public void CustomStartDeath(Texture2D eyes, Vector3 center, float bubbleSize, float cellSize)
        {
            _eyesRenderer.Texture = eyes;
            transform.position = center;
            
            StartParticles(cellSize);
            StartMoveAnim(bubbleSize);
            StartFadeAnim();

            // Random.value lies in [0, 1], so a rate of 0.3 plays the voice on roughly 30% of
            // deaths, and a rate of 0 never plays it.
            if (UnityEngine.Random.value < _popVoiceRate)
                CustomTools.MonoSingleton<BubbleVoiceManager>.instance.Play("pop");
        }

        void StartMoveAnim(float bubbleSize)
        {
            if(_eyesMoveConfigInstance == null)
            {
                _eyesMoveConfigInstance = CustomTools.MonoSingleton<AnimationManager>.instance.GetAnimConfig();
            }
            _eyesMoveConfigInstance.Copy(_eyesMoveConfigModel, true);
            // Model targets are in cell units, so a target of 1.5 with a cell size of 0.8 becomes
            // 1.2. The cell size here is always read from the GameBoard singleton, including on
            // the CustomStartDeath path.
            _eyesMoveConfigInstance.target[0] *= CustomTools.MonoSingleton<GameBoard>.instance.cellSize;

            // Resets the eyes to the effect's origin before the Y move starts, so an earlier run
            // leaves no offset.
            _eyesAnim.localPosition.value = Vector2.zero;
            _eyesRenderer.Size = new Vector2(bubbleSize, bubbleSize);
            _eyesAnim.localPosition.y.StartAnimAt(_eyesMoveConfigInstance, 0f);
        }

        void StartFadeAnim()
        {
            _rendererFade.fade.value = 1f;
            // The fade restarts from fully visible and hands Clean to the animation as its
            // callback.
            _rendererFade.fade.StartAnimAt(_eyesFade, 0f, Clean);
        }

        void StartParticles(float cellSize)
        {
            GameObject next = CFX_SpawnSystem.GetNextObject(_deathPrefab.gameObject, true);
            _deathParticle = next.GetComponent<ParticleSystem>();
            // Particle size is half a cell, so a cell size of 1.0 gives 0.5.
            _deathParticle.startSize = cellSize / 2f;
            _deathParticle.transform.position = transform.position;
        }

        public override void OnRelease()
        {
            base.OnRelease();
            _eyesAnim.localPosition.y.Stop(false);
            _rendererFade.fade.Stop(false);
        }

    }
}
