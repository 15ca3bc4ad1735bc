// Stand-in for the publisher's native Android plugin (AndroidPlugin): the callbacks the native side
// makes into the game. A game names a subclass of it in PluginScript.eventHandler.
namespace AndroidPlugin
{
    public class EventHandler
    {
        public virtual void GameServices_onSignInSucceeded()
        {
        }

        public virtual void GameServices_onSignInCanceled()
        {
        }

        public virtual void GameServices_onSignInFailed()
        {
        }
    }
}
