using UnityEngine;


using CustomTools;

namespace ixvito
{
    public class UIGameModeMiniGame : UIGameMode
    {

        protected override bool IsUnlocked()
        {
            bool test = true;
            return MiniGameManager.instance.AtLeastOneIsUnlocked() || AppConfig.CheatCode_UnlockAll == test;
        }
    }
}
