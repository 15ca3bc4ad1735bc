/*
 * Stores the most recent win amount; the arcade and classic reward classes both write it.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class Reward : MonoSingleton<Reward>
    {
        int _reward;

        public int reward
        {
            get { return _reward; }
        }

        public void SetCurrentReward(int reward)
        {
            _reward = reward;
        }
    }
}
