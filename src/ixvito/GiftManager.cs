/*
 * Holds designer-set gift tokens that grant skins: challenge gifts tied to a pack and level, and
 * mini-game gifts tied to a score threshold. Awake sorts both lists, and the handlers depend on
 * that order: the challenge scan returns the earliest matching gift, and the mini-game lookup
 * indexes the list by enum value. The chosen challenge gift is kept in lastChallengeGift for later
 * reads.
 */
using CustomTools;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ixvito
{
    public class GiftManager : MonoSingleton<GiftManager>
    {
        // Serializable classes
        [Serializable]
        public class ChallengeGiftToken
        {
            public ESkinName SkinToUnlock;
            public int PackIndex = 1;
            public int LevelIndex = 100;

            public bool AllLife = true;
            public int Life = 1;

            /// <summary>
            /// With AllLife, the gift counts as claimed only when lives 1 to 4 of the skin are all
            /// unlocked; otherwise only the single configured life is checked.
            /// </summary>
            public bool IsUnlocked()
            {
                if (AllLife)
                {
                    return SkinProgression.instance.IsUnlock(SkinToUnlock, 1) &&
                           SkinProgression.instance.IsUnlock(SkinToUnlock, 2) &&
                           SkinProgression.instance.IsUnlock(SkinToUnlock, 3) &&
                           SkinProgression.instance.IsUnlock(SkinToUnlock, 4);
                }

                return SkinProgression.instance.IsUnlock(SkinToUnlock, Life);
            }
        }

        [Serializable]
        public class MiniGamesGiftToken
        {
            public EMiniGame MiniGame;
            public int Score;
            public ESkinName SkinToUnlock;

            public bool AllLife = true;
            public int Life = 1;
        }

        [SerializeField] List<ChallengeGiftToken> _challengeGifts = new List<ChallengeGiftToken>();
        public ChallengeGiftToken lastChallengeGift { get { return _lastChallengeGift; } }
        ChallengeGiftToken _lastChallengeGift;

        [SerializeField] List<MiniGamesGiftToken> _miniGameGifts = new List<MiniGamesGiftToken>();

        void Awake()
        {
            // Pack then level order makes the scan in HandleChallengeGift pick the earliest
            // unclaimed gift.
            _challengeGifts.Sort(CompareChallengeGift);
            _miniGameGifts.Sort(CompareMiniGameGift);
        }

        int CompareChallengeGift(ChallengeGiftToken a, ChallengeGiftToken b)
        {
            int cmp = a.PackIndex.CompareTo(b.PackIndex);

            if (cmp != 0)
            {
                return cmp;
            }

            return a.LevelIndex.CompareTo(b.LevelIndex);
        }

        int CompareMiniGameGift(MiniGamesGiftToken a, MiniGamesGiftToken b)
        {
            return a.MiniGame.CompareTo(b.MiniGame);
        }

        /// <summary>
        /// Picks the first unclaimed gift whose position has been reached, or clears the last gift
        /// when none qualifies. Example: a gift at pack 1, level 100 matches a level with pack 1
        /// and LevelIndex 99, since 100 - 1 &lt;= 99, and matches any level of pack 2.
        /// </summary>
        public void HandleChallengeGift(DLevel level)
        {
            for (int i = 0; i < _challengeGifts.Count; ++i)
            {
                if (_challengeGifts[i].IsUnlocked())
                {
                    continue;
                }

                if (_challengeGifts[i].PackIndex < level.PackIndex ||
                   (_challengeGifts[i].PackIndex == level.PackIndex && _challengeGifts[i].LevelIndex - 1 <= level.LevelIndex))
                {
                    _lastChallengeGift = _challengeGifts[i];
                    return;
                }
            }

            _lastChallengeGift = null;
        }

        /// <summary>
        /// Indexes the sorted list by enum value, so it expects exactly one token per mini-game in
        /// enum order. Returns the token when the score meets or beats its threshold, otherwise
        /// null.
        /// </summary>
        public MiniGamesGiftToken HandleMiniGameGift(EMiniGame miniGame, int score)
        {
            MiniGamesGiftToken mggt = _miniGameGifts[(int)miniGame];

            if (mggt.Score <= score)
            {
                return mggt;
            }

            return null;
        }
    }
}
