/*
 * Arcade touch contract: in-game touch gains, touches granted at the end or by video, and
 * restarting with new touches.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public interface IArcadeManager
    {
        IPublicCallList<int> onInGameTouchGain { get; }

        int touchGainAtTheEnd { get; }
        int touchGainWithVideo { get; }

        void RestartGameWithNewTouches();
        void AddTouchAtLevelEnd();
    }
}
