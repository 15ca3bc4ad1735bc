/*
 * Describes a mini-game entry: its art, title, leaderboard and main component. It also works out
 * whether the player's classic progress has reached the pack and level that unlock it.
 */
using UnityEngine;
using CustomTools;
using System;
using MyCollection;

namespace ixvito
{
    [Serializable]
    public class MiniGameData
    {
        public EMiniGame MiniGame;
        public int PackIndex;
        public int LevelIndex;
        public Sprite Sprite;
        public Sprite TitleImage;
        public string Title;
        [leaderboard]
        public string Leaderboard;
        public MiniGame Main;

        /// <summary>
        /// Unlocked when the pack is before the player's pack, or is the same pack at or below the
        /// player's level. With progress pack 2 level 4: pack 1 is unlocked, pack 2 level 4 is
        /// unlocked, pack 2 level 5 and pack 3 are not.
        /// </summary>
        public bool IsUnlocked()
        {
            int lastPackIndex = MonoSingleton<PlayerPrefData>.instance.ClassicPackProgression.val;
            int lastLevelIndex = MonoSingleton<PlayerPrefData>.instance.ClassicLevelProgression.val;

            return PackIndex < lastPackIndex || (PackIndex == lastPackIndex && LevelIndex <= lastLevelIndex);
        }

    }
}
