/*
 * Computes the classic-mode win payout from the pack number, doubles it while in-game double coins
 * are active, credits the wallet and stores the amount in the shared Reward holder.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class ClassicReward : MonoSingleton<ClassicReward>
    {
        [SerializeField] int _baseReward;
        [SerializeField] int _bonusPackIndex;

        int _currentReward;

        public int reward { get { return _currentReward; } }

        public void Win(int pack, int level)
        {
            _currentReward = ComputeReward(pack, level);

            Wallet.instance.EarnCoins(_currentReward, false);
            Reward.instance.SetCurrentReward(_currentReward);
        }

        int ComputeReward(int pack, int level)
        {
            // Example: base 10, bonus 5, pack 2 gives 20, or 40 when doubling is active.
            int reward = _baseReward + pack * _bonusPackIndex;

            if (InGameDoubleCoins.instance.doubleActive)
            {
                reward *= 2;
            }

            return reward;
        }
    }
}
