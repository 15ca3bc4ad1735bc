/*
 * Mini-game tile, unlocked when any mini game is unlocked or the unlock-all cheat is set.
 */
using UnityEngine;


using CustomTools;

namespace ixvito
{
    public class UIGameModeMiniGame : UIGameMode
    {

        protected override bool IsUnlocked()
        {
            return MiniGameManager.instance.AtLeastOneIsUnlocked() || AppConfig.CheatCode_UnlockAll;
        }
    }
}
