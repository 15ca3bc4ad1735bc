using CustomAnim;
using CustomTools;
using MyCollection;
using UnityEngine;

namespace MyCollection
{
    public class PlayerPrefData : MonoSingleton<PlayerPrefData>
    {
        #region Ask Manager

        [Header("Ask Manager")] public PlayerPreference AskManager_CurrentIndex;

        #endregion

        #region Rate Manager

        [Header("Ask 4 Rate")] public PlayerPreference Ask4Rate_CurrentTime;

        public PlayerPreferenceBool Ask4Rate_Pass;

        #endregion

        #region Share Manager

        [Header("Ask 4 Share")] public PlayerPreference Ask4Share_CurrentTime;

        public PlayerPreferenceBool Ask4Share_Pass;

        #endregion

        #region Sounds

        [Header("Sounds")] public PlayerPreferenceFloat SoundVolume;
        public PlayerPreferenceFloat MusicVolume;

        #endregion

        #region Timers

        [Header("Timers")] public PlayerPreferenceDateTime LastVideoForHint;
        public PlayerPreferenceDateTime LastStartBonus;

        #endregion

        #region global progression

        [Header("Global Progression")] public PlayerPreferenceTransaction Coins;
        public PlayerPreferenceTransaction Crystals;

        public PlayerPreference BubblePop;

        #endregion

        #region discovery

        [Header("Discovery")] public PlayerPreference DiscoveryLevel;
        public PlayerPreference DiscoveryDonation;
        public PlayerPreference DiscoveryPhase;
        public PlayerPreferenceDateTime LaunchTime;
        public PlayerPreference OpennedChest;

        #endregion

        #region Classic Progression

        [Header("Classic Progression")] public PlayerPreference ClassicCompletedLevel;
        public PlayerPreference ClassicLevelProgression;
        public PlayerPreference ClassicPackProgression;

        #endregion

        #region Arcade Progression

        [Header("Arcade Progression")] public PlayerPreference BestScoreArcade;

        #endregion

        #region MiniGame Progression

        [Header("Mini Game Progression")] public PlayerPreference MiniGamePlayed;
        public PlayerPreferenceArrayIntPackaged BestScoreMiniGames; // 5 int

        #endregion

        #region All skins prefs

        [Header("Skins")] public PlayerPreference UnlockedSkinsCount;
        public PlayerPreferenceArray2DBoolPackaged UnlockedSkins; // 5 skins by 100 items
        public PlayerPreferenceArray2DIntPackaged VideoDoneForSkins;

        #endregion

        #region slider

        [Header("Sliders")] public PlayerPreferenceFloat LevelSlider;
        public PlayerPreferenceFloat PackSlider;
        public PlayerPreferenceArrayFloat TabSliders;

        #endregion

        #region Player Preferences

        [Header("Player Preferences")] public PlayerPreferenceBool NotifOn;

        public PlayerPreference NotifSkinProgression;

        #endregion

        #region Events

        [Header("Events")] public PlayerPreferenceBool SawHalloweenPopup;

        #endregion

        #region current vars

        [Header("Current Selection")] public PlayerPreference CurrentClassicLevel;
        public PlayerPreference CurrentClassicPack;
        public PlayerPreference SkinSelector_SelectedLife;
        public PlayerPreferenceArrayInt SkinConfig;
        public PlayerPreferenceArrayBool RandomSkins;

        #endregion

        private void Awake()
        {
            if (transform.parent == null) // If we have no parentless parent due to parenting. this instance is unique. 
            {
                // If there is already an instance, this copy is a duplicate: it logs an error (DEBUG_MODE only) and is destroyed.
                if (MonoSingleton < PlayerPrefData >.instance != this)
                {
#if DEBUG_MODE
	                Debug.Log("Une instance de "+ typeof (PlayerPrefData) + "  existe déjà");
#endif
                    Destroy(gameObject);
                    return;
                }
                DontDestroyOnLoad(this);
            }
            else
            {
                if (internalInstance != null && internalInstance != this)
                    Destroy(gameObject);
            }
        }

        public void RemoveProgression()
        {
            Coins.val = Coins.defaultValue;
            Crystals.val = Crystals.defaultValue;
            BubblePop.val = BubblePop.defaultValue;
            DiscoveryLevel.val = DiscoveryLevel.defaultValue;
            DiscoveryDonation.val = DiscoveryDonation.defaultValue;
            DiscoveryPhase.val = DiscoveryPhase.defaultValue;
            LaunchTime.val = LaunchTime.defaultValue.d;
            OpennedChest.val = OpennedChest.defaultValue;
            ClassicCompletedLevel.val = ClassicCompletedLevel.defaultValue;
            ClassicLevelProgression.val = ClassicLevelProgression.defaultValue;
            ClassicPackProgression.val = ClassicPackProgression.defaultValue;
            BestScoreArcade.val = BestScoreArcade.defaultValue;
            MiniGamePlayed.val = MiniGamePlayed.defaultValue;
            for (int i = 0; i < 5; i++)
            {
                BestScoreMiniGames[i] = BestScoreMiniGames.defaultValue;
            }
            UnlockedSkinsCount.val = UnlockedSkinsCount.defaultValue;
            for (int i = 0; i< 5; i++)
            {
                for (int j = 0; j < 100; j++)
                {
                    UnlockedSkins[i, j] = UnlockedSkins.defaultValue;
                    VideoDoneForSkins[i, j] = VideoDoneForSkins.defaultValue;
                }
            }
            CurrentClassicLevel.val = CurrentClassicLevel.defaultValue;
            CurrentClassicPack.val = CurrentClassicPack.defaultValue;

        }

    }
}
