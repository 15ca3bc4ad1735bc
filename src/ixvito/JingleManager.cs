/*
 * Plays the fixed jingles and decides how each one interacts with background music. Good job and
 * the cut-music skin unlock go through MusicManager, which pauses the music. Game over and the
 * non-cutting unlock go straight to the sound event system.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class JingleManager : MonoSingleton<JingleManager>
    {
        [SerializeField] RefAudioClip _goodJobJingle;
        [SerializeField] float _restartGoodJobMusicDelay;

        /// <summary>
        /// The jingle is played without auto-resume, which clears MusicManager's current track, so
        /// StartUiMusic then restarts the UI music after the delay even when it was already the
        /// current track.
        /// </summary>
        public void PlayGoodJobJingle()
        {
            MusicManager.instance.PlayJingle(_goodJobJingle, false);
            MusicManager.instance.StartUiMusic(_restartGoodJobMusicDelay);
        }

        [SerializeField] RefAudioClip _gameOverJingle;

        public void PlayGameOverJingle()
        {
            SoundEventManager.I.PlayLocked(_gameOverJingle);
        }

        [SerializeField] RefAudioClip _onUnlockSkin;

        /// <summary>
        /// With cutMusic the music pauses and resumes after the jingle; without it the jingle plays
        /// over the music.
        /// </summary>
        public void PlayUnlockSkinJingle(bool cutMusic = true)
        {
            if (cutMusic)
            {
                MusicManager.instance.PlayJingle(_onUnlockSkin, true);
            }
            else
            {
                SoundEventManager.I.PlayLocked(_onUnlockSkin);
            }
        }
    }
}
