/*
 * A pooled coin whose idle animation loops: the flip list plays unflipped, then the reverse list
 * plays mirrored, and each ends by starting the other. Gaining it adds one coin to the wallet.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
    public class MiniGameCoin : MiniGameMoney
    {
        [SerializeField]
        Texture2DAnim _anim;
        [SerializeField]
        Texture2DAnimList _flipAnim;
        [SerializeField]
        Texture2DAnimList _reverseFlipAnim;

        /// <summary>
        /// StartAnim and ContinueReverseAnim pass each other as completion callbacks, so the loop
        /// runs until the animation is stopped.
        /// </summary>
        protected override void StartAnim()
        {
            _renderer.Flip = FlipEnum.FlipNone;
            _anim.SetAnim(_flipAnim);
            _anim.StartAnim(0, ContinueReverseAnim);
        }

        void ContinueReverseAnim()
        {
            _renderer.Flip = FlipEnum.FlipHorizontal;
            _anim.SetAnim(_reverseFlipAnim);
            _anim.StartAnim(0, StartAnim);
        }

        protected override void OnGain()
        {
            MonoSingleton<Wallet>.instance.EarnCoins(1, true);
            MonoSingleton<Wallet>.instance.PlayAddCoins();
        }

        /// <summary>
        /// Stops the looping animation before the base release.
        /// </summary>
        public override void OnRelease()
        {
            _anim.StopAnim(false);
            base.OnRelease();
        }


    }
}
