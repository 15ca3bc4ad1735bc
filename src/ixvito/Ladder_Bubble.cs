/*
 * Wraps a pooled Blast bubble as the ladder player's visual: it borrows the bubble, parents it
 * here and plays jump and rebound animations on it. Init calls Clear first, so it can be called
 * again to swap in a fresh bubble. Clear hands the bubble and the animation data back. Jump and
 * Rebound need Init to have run, because they use _blast and the data fields without a null check.
 */
using UnityEngine;
using ixvito;
using CustomAnim;
using CustomTools;
using MyCollection;

namespace ixvito
{
    public class Ladder_Bubble : MonoBehaviour
    {
        [SerializeField]
        [Header("Sounds")]
        RefAudioClip _onJumpSound;


        [Header("Animation")]
        [SerializeField]
        AnimListConfig _bodyJump;
        [SerializeField]
        AnimListConfig _eyesJump;
        [SerializeField]
        AnimListConfig _bodyRebound;
        [SerializeField]
        AnimListConfig _eyesRebound;

        /// <summary>
        /// Animation data fetched from the configs above. All four fields are set and released
        /// together, so only the body-jump one is checked for null or use.
        /// </summary>
        AnimListData _bodyJumpData;
        AnimListData _eyesJumpData;

        AnimListData _bodyReboundData;
        AnimListData _eyesReboundData;

        /// <summary>
        /// The borrowed Blast bubble; null before Init and after Clear or Die.
        /// </summary>
        BubbleBlast _blast;

        public void Init(Vector2 size)
        {
            Clear();

            // Clear only drops the data when it reports itself as used, so data that is still held
            // is kept and not fetched again.
            if(_bodyJumpData == null)
            {
                _bodyJumpData = MonoSingleton<AnimationManager>.instance.GetAnimListData(_bodyJump);
                _eyesJumpData = MonoSingleton<AnimationManager>.instance.GetAnimListData(_eyesJump);
                _bodyReboundData = MonoSingleton<AnimationManager>.instance.GetAnimListData(_bodyRebound);
                _eyesReboundData = MonoSingleton<AnimationManager>.instance.GetAnimListData(_eyesRebound);
            }




            // The bubble is parented to this object at its local origin, so it follows the
            // player's moves.
            _blast = (BubbleBlast)MonoSingleton<BubbleLibrary>.instance.GetAliveBubble(EBubbleType.Blast);
            _blast.transform.parent = transform;
            _blast.transform.localPosition = Vector3.zero;
            // The bubble's life comes from the skin the player has selected in the stored
            // preferences.
            int skinLife = MonoSingleton<PlayerPrefData>.instance.SkinSelector_SelectedLife.val;

            _blast.CustomInit(skinLife, size);
            // Its own animations are stopped and only blinking is started, so the jump and rebound
            // lists below are the only ones driving its scale and eye position.
            _blast.StopAnims();
            _blast.StartBlinkOnly();
            _blast.DisableShadow();

            _blast.transform.localScale = Vector3.one;
        }

        public void Clear()
        {
            // The body-scale and eye-y animation lists are stopped before release, since they
            // belong to the bubble being returned.
            if (_blast != null)
            {
                _blast.bodyAnimComp.scale.Stop();
                _blast.eyesAnimComp.localPosition.y.Stop();
                _blast.Release();
                _blast = null;
            }


            if (_bodyJumpData != null && _bodyJumpData.used)
            {
                _bodyJumpData.Release();
                _eyesJumpData.Release();
                _bodyReboundData.Release();
                _eyesReboundData.Release();

                _bodyJumpData = null;
                _eyesJumpData = null;
                _bodyReboundData = null;
                _eyesReboundData = null;
            }
        }

        /// <summary>
        /// Runs the jump lists on the body scale and the eye y position, and plays the jump sound.
        /// Called when a move starts.
        /// </summary>
        public void Jump()
        {
            _blast.bodyAnimComp.scale.StartAnimList(_bodyJumpData);
            _blast.eyesAnimComp.localPosition.y.StartAnimList(_eyesJumpData);
            SoundEventManager.I.PlayLocked(_onJumpSound);
        }

        /// <summary>
        /// Runs the rebound lists on the same channels as Jump. Called when the move animation
        /// ends.
        /// </summary>
        public void Rebound()
        {
            _blast.bodyAnimComp.scale.StartAnimList(_bodyReboundData);
            _blast.eyesAnimComp.localPosition.y.StartAnimList(_eyesReboundData);
        }

        /// <summary>
        /// Does nothing if no bubble is held. Otherwise applies four touch hits to the bubble, then
        /// releases it and drops the reference.
        /// </summary>
        public void Die()
        {
            if(_blast == null)
            {
                return;
            }

            _blast.OnHitFromTouch();
            _blast.OnHitFromTouch();
            _blast.OnHitFromTouch();
            _blast.OnHitFromTouch();

            _blast.Release();
            _blast = null;
        }
    }
}
