/*
 * Arcade tile, unlocked when maxPack is strictly above _packCount (with 2, it needs 3) or the
 * unlock-all cheat is set.
 */
using UnityEngine;

namespace ixvito
{
    public class UIGameModeArcade : UIGameMode
    {
        [SerializeField]
        [Header("Unlocking")]
        private int _packCount;

        protected override bool IsUnlocked()
        {
            return ClassicProgression.instance.maxPack > _packCount || AppConfig.CheatCode_UnlockAll;
        }
    }
}
