/*
 * Top-level game flow contract covering mode switching, starting a pack and level, pause and
 * resume, and restart or next game. It also covers returning to the menu, hints, quitting, and
 * hiding each overlay screen.
 */
namespace ixvito
{
    public interface IMainManager
    {
        EGameMode mode { get; }

        void SetMode(EGameMode mode);
        void DisableGoodJob();
        void DisableGameOver();
        void DisablePause();
        void DisableInGame();

        void StartGame(int pack, int level);
        void Pause();
        void Resume();
        void BackToMenu();
        void RestartGame();
        void StartNextGame();
        void SetHint(bool active);
        void QuitGame();
    }
}
