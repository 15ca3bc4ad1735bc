/*
 * Abstract singleton that turns menu and in-game navigation into slash-separated analytics paths
 * and sends them through PluginScript's track call. A few home and quit events go to
 * CommonAnalytics instead. Subclasses supply the game and skin identifiers. These prefix the
 * pause, game-over and good-job paths, and follow the InGame prefix, so each game in the
 * collection reports under its own name.
 */
using UnityEngine;
using CustomTools;

namespace MyCollection
{
    public abstract class HandleTracking : MonoSingleton<HandleTracking>
    {
        /// <summary>
        /// Called on every in-game event and used as a path segment, e.g. "&lt;id&gt;/Pause".
        /// </summary>
        public abstract string GetGameId();

        public abstract string GetSkinId();

        public void Track(string track)
        {
            PluginScript.Instance.track(track);
        }

        /// <summary>
        /// Home, Home_Play, Quit_Yes and Quit_No bypass Track and use CommonAnalytics' dedicated
        /// events rather than a path string.
        /// </summary>
        public void Home()
        { CommonAnalytics.TrackHome(); }

        public void Home_Play()
        { CommonAnalytics.TrackPlay(); }

        public void Home_Custom(string adding)
        { Track("Home/" + adding); }

        public void Settings()
        { Track("Settings"); }

        public void Settings_RestorePurchase()
        { Track("Settings/RestorePurchase"); }

        public void Settings_GameServices()
        { Track("Settings/GameServices"); }

        public void GameServices()
        { Track("GameServices"); }

        public void Quit()
        { Track("Quit"); }

        public void Quit_Yes()
        { CommonAnalytics.TrackQuitYes(); }

        public void Quit_No()
        { CommonAnalytics.TrackQuitNo(); }

        public void GameMode()
        { Track("GameMode"); }

        public void GameMode_Custom(string toAdd)
        { Track("GameMode/" + toAdd); }

        /// <summary>
        /// Pads to at least three digits: pack 7 gives "P007" and pack 42 gives "P042", while 1234
        /// keeps all four digits as "P1234".
        /// </summary>
        protected string PackFormat(int pack)
        { return "P" + pack.ToString("000"); }

        public void PackSelector()
        { Track("PackSelector"); }

        public void PackSelector_Pack(int pack)
        { Track("PackSelector/" + PackFormat(pack)); }

        protected string LevelFormat(int level)
        { return "L" + level.ToString("000"); }

        public void LevelSelector()
        { Track("LevelSelector"); }

        /// <summary>
        /// Pack 2, level 15 yields "LevelSelector/P002/L015".
        /// </summary>
        public void LevelSelector_Level(int pack, int level)
        { Track("LevelSelector/" + PackFormat(pack) + "/" + LevelFormat(level)); }

        /// <summary>
        /// Unlike the pause and game-over paths, the game id comes after a fixed prefix here,
        /// followed by the skin id.
        /// </summary>
        public void InGame()
        { Track("InGame/" + GetGameId() + "/" + GetSkinId()); }

        public void Pause()
        { Track(GetGameId() + "/Pause"); }

        public void Pause_Resume()
        { Track(GetGameId() + "/Pause/Resume"); }

        public void Pause_Restart()
        { Track(GetGameId() + "/Pause/Restart"); }

        public void Pause_Menu()
        { Track(GetGameId() + "/Pause/Menu"); }

        public void GameOver()
        { Track(GetGameId() + "/GameOver"); }

        public void GameOver_Restart()
        { Track(GetGameId() + "/GameOver/Restart"); }

        public void GameOver_Menu()
        { Track(GetGameId() + "/GameOver/Menu"); }

        public void GoodJob()
        { Track(GetGameId() + "/GoodJob"); }

        public void GoodJob_Menu()
        { Track(GetGameId() + "/GoodJob/Menu"); }

        public void GoodJob_Next()
        { Track(GetGameId() + "/GoodJob/Next"); }

        public void GoodJob_Custom(string track)
        { Track(GetGameId() + "/GoodJob/" + track); }

        public void SkinSelector()
        { Track("SkinSelector"); }

        public void SkinSelector_Buy(string skin)
        { Track("SkinSelector/Buy/" + skin); }

        public void SkinSelector_Select(string skin)
        { Track("SkinSelector/Select/" + skin); }

        public void SkinSelector_Custom(string track)
        { Track("SkinSelector/" + track); }

        public void Custom(string track)
        { this.Track(track); }
    }
}
