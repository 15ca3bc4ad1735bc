/*
 * Challenge tile that is always unlocked, so it always gets the valid-selection handler.
 */
namespace ixvito
{
    public class UIGameModeChallenge : UIGameMode
    {
        protected override bool IsUnlocked()
        {
            return true;
        }
    }
}
