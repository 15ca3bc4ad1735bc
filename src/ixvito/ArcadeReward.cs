/*
 * Computes the arcade-mode win payout as a linear function of the level, credits it to the wallet
 * and publishes it to the shared Reward holder.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class ArcadeReward : MonoSingleton<ArcadeReward>
    {
        [SerializeField] int _baseReward = 20;
        [SerializeField] int _rewardPerLevel;

        int _currentReward;

        public int reward { get { return _currentReward; } }

        public void Win(int level)
        {
            _currentReward = ComputeReward(level);

            Wallet.instance.EarnCoins(_currentReward, true);
            Reward.instance.SetCurrentReward(_currentReward);
        }

        int ComputeReward(int level)
        {
            // Example: base 20, per-level 5, level 3 gives 20 + 5 * 3 = 35.
            return _baseReward+ _rewardPerLevel * level;
        }
    }
}
