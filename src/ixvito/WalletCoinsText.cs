/*
 * Coin label kept in step with the wallet. OnEnable sets the count at once, optionally minus the
 * pending reward. LateUpdate notices wallet changes and, when the wallet allows auto refresh,
 * starts the count animation toward the new total, with a scale pulse when the total rises.
 * AddReward forces that same refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomTools;

namespace ixvito
{
    public class WalletCoinsText : MonoBehaviour
    {
        [SerializeField] CustomCount _coins;
        [SerializeField] CustomAnim.AnimCount _animCount;
        [SerializeField] float _countDuration;
        [SerializeField] CustomAnim.GenericScale _scaleAnim;

        [SerializeField] bool _removeRewardAtStart;

        int _currentTarget;

        void OnEnable()
        {
            int v = MonoSingleton<Wallet>.instance.coins;
            _currentTarget = v;

            int shownCoins = v;
            // With 100 coins and a reward of 20 the label starts at 80. AddReward then animates
            // toward 100 and pulses, since 100 > 80.
            if(_removeRewardAtStart)
            {
                shownCoins -= MonoSingleton<Reward>.instance.reward;
            }

            _scaleAnim.transform.localScale = Vector3.one;
            _coins.count = shownCoins;
        }

        void LateUpdate()
        {
            if(_currentTarget != MonoSingleton<Wallet>.instance.coins)
            {
                // The target is updated even when auto refresh is off, so that change is not shown
                // until AddReward or the next enable.
                _currentTarget = MonoSingleton<Wallet>.instance.coins;
                if(MonoSingleton<Wallet>.instance.coinsAutoRefresh)
                {
                    Refresh();
                }
            } 
        }

        public void AddReward()
        {
            Refresh();
        }

        void Refresh()
        {
            int v = MonoSingleton<Wallet>.instance.coins;

            if (v > _coins.count)
            {
                _scaleAnim.StartAnim();
            }

            _animCount.count.StartAnim(v, _countDuration);
            _currentTarget = v;
        }
    }
}
