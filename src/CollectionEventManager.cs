/*
 * The event handler the native plugin calls back (named in PluginScript.eventHandler). It turns
 * the game services sign-in answers into static events the screens subscribe to.
 */
using System;

public class CollectionEventManager : AndroidPlugin.EventHandler
{
    public static event Action eventGameServices_onSignInSucceeded = delegate () { };
    public static event Action eventGameServices_onSignInCanceled = delegate () { };
    public static event Action eventGameServices_onSignInFailed = delegate () { };

    public override void GameServices_onSignInSucceeded()
    {
        eventGameServices_onSignInSucceeded();
    }

    public override void GameServices_onSignInCanceled()
    {
        eventGameServices_onSignInCanceled();
    }

    public override void GameServices_onSignInFailed()
    {
        eventGameServices_onSignInFailed();
    }
}
