/*
 * Answers whether a skin is unlocked for a life count from a stored [life, skin] flag table, and
 * unlocks entries; _unlockAll makes every query true.
 */
using CustomTools;
using MyCollection;
using UnityEngine;

namespace ixvito {
    public class SkinProgression : MonoSingleton<SkinProgression> {
        [SerializeField] private bool _unlockAll;
        
        public bool IsUnlock(ESkinName skinName, int life) {
            if (_unlockAll) {
                return true;
            }
            return MonoSingleton<PlayerPrefData>.instance.UnlockedSkins[life, (int)skinName];
        }

        public void Unlock(ESkinName skinName, int life) {
            // The counter rises on every call; the flag is only set to true.
            MonoSingleton<PlayerPrefData>.instance.UnlockedSkinsCount.val++;
            MonoSingleton<PlayerPrefData>.instance.UnlockedSkins[life, (int)skinName] = true;
        }
    }
}
