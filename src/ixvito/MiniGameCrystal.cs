/*
 * A pooled crystal with no idle animation; gaining it adds one crystal to the wallet.
 */
using UnityEngine;
using ixvito;
using CustomAnim;
using CustomTools;

namespace ixvito
{
    public class MiniGameCrystal : MiniGameMoney
    {
        protected override void StartAnim()
        {

        }

        protected override void OnGain()
        {
            MonoSingleton<Wallet>.instance.EarnCrystals(1, true);
            MonoSingleton<Wallet>.instance.PlayAddCrystals();
        }
    }
}
