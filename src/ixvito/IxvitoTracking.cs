/*
 * Builds the identifier strings for the tracking base class. The game id combines the current mode
 * with its stage, pack and level, or mini-game title; the skin id lists four skin slots.
 */
using CustomTools;
using MyCollection;
using UnityEngine;

namespace ixvito
{
    public class IxvitoTracking : HandleTracking
    {
        public override string GetGameId()
        {
            EGameMode mode = MainManager.instance.mode;
            switch (mode)
            {
                case EGameMode.Arcade:
                    // Stage numbers are zero-padded to three digits; for example, stage 7 gives
                    // Arcade/S007. Pack and level text comes from PackFormat and LevelFormat.
                    return "Arcade/S" + MonoSingleton<GameInfo>.instance.stage.index.ToString("000");
                case EGameMode.Challenge:
                    return "Challenge/" + PackFormat(MonoSingleton<GameInfo>.instance.pack.index) + "/" + LevelFormat(MonoSingleton<GameInfo>.instance.level.index);
                case EGameMode.MiniGame:
                    return "MiniGame/" + MonoSingleton<MiniGameManager>.instance.GetCurrentData().Title;
                case EGameMode.BonusStage:
                    return "BonusStage/" + PackFormat(MonoSingleton<GameInfo>.instance.pack.index) + "/" + LevelFormat(MonoSingleton<GameInfo>.instance.level.index);
                default:
                    // Any mode not listed above is reported under this fixed id.
                    return "UNKNOWN_GAME_MODE";
            }
        }

        private string GetSingleSkinId(int id)
        {
            // A slot flagged random is written R; otherwise its configured skin number is written
            // with three digits.
            return MonoSingleton<PlayerPrefData>.instance.RandomSkins[id] ? "R" : MonoSingleton<PlayerPrefData>.instance.SkinConfig[id].ToString("000");
        }

        public override string GetSkinId()
        {
            // Slots 0 to 3 joined with dashes, for example Skins[R-012-R-003].
            return
                "Skins[" +
                GetSingleSkinId(0) + "-" +
                GetSingleSkinId(1) + "-" +
                GetSingleSkinId(2) + "-" +
                GetSingleSkinId(3) + "]";
        }

    }

}
