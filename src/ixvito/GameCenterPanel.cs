/*
 * Shows the game-services sign-in state and toggles the connect, disconnect, leaderboard and
 * achievement buttons to match. When auto-connect is on and the build is not for Amazon, enabling
 * the panel subscribes to the sign-in events, starts a login and shows the current state. Later
 * sign-in results update the panel through Connected. The connect and disconnect actions only
 * forward to PluginUtils, so the panel changes only when a sign-in event arrives or it is enabled
 * again.
 */
using UnityEngine;
using MyCollection;
using CustomTools;
using UnityEngine.UI;


namespace ixvito
{
    public class GameCenterPanel : MonoBehaviour
    {
        [SerializeField]
        private bool _autoConnect;

        [SerializeField]
        private Image _gameCenterIcon;

        [SerializeField]
        private Sprite _connectedSprite;

        [SerializeField]
        private Sprite _disconnectedSprite;

        [SerializeField]
        private AdvancedButton _connectionButton;

        [SerializeField]
        private AdvancedButton _disconnectionButton;

        [SerializeField]
        private AdvancedButton _leaderboardButton;

        [SerializeField]
        private AdvancedButton _achievementButton;


        #region Mono Behaviour

        private void OnEnable()
        {
            // Handlers are attached only here, so with auto-connect off or on Amazon the panel
            // never reacts to sign-in events and keeps the buttons as the scene set them.
            if (_autoConnect && !AndroidPlugin.Core.IsAmazon())
            {
                CollectionEventManager.eventGameServices_onSignInSucceeded += OnSignInSucceeded;
                CollectionEventManager.eventGameServices_onSignInCanceled += OnSignInCanceled;
                CollectionEventManager.eventGameServices_onSignInFailed += OnSignInFailed;

                PluginUtils.shared.PlayServicesLogin();
                // Applies the current signed-in flag right away, since the login result may only
                // arrive later through the events.
                Connected(PluginScript.Instance.isSignedIn());
            }
        }

        /// <summary>
        /// Unsubscribes unconditionally; removing handlers that were never added does nothing, so
        /// this also holds when OnEnable skipped the subscription.
        /// </summary>
        private void OnDisable()
        {
            CollectionEventManager.eventGameServices_onSignInSucceeded -= OnSignInSucceeded;
            CollectionEventManager.eventGameServices_onSignInCanceled -= OnSignInCanceled;
            CollectionEventManager.eventGameServices_onSignInFailed -= OnSignInFailed;
        }

        public void OnIOS()
        {
            PluginUtils.shared.GameCenter();
        }

        private void OnSignInSucceeded()
        {
            Connected(true);
        }

        /// <summary>
        /// Cancel and failure both count as disconnected.
        /// </summary>
        private void OnSignInCanceled()
        {
            Connected(false);
        }

        private void OnSignInFailed()
        {
            Connected(false);
        }

        #endregion

        private void Connected(bool state)
        {
            if (state)
            {
                SetConnected();
            }
            else
                SetDisconnected();
        }

        /// <summary>
        /// The two states show opposite button sets: only the connect button when signed out, and
        /// the other three when signed in.
        /// </summary>
        private void SetConnected()
        {
            _gameCenterIcon.sprite = _connectedSprite;
            _connectionButton.gameObject.SetActive(false);

            _disconnectionButton.gameObject.SetActive(true);
            _leaderboardButton.gameObject.SetActive(true);
            _achievementButton.gameObject.SetActive(true);
        }

        private void SetDisconnected()
        {
            _gameCenterIcon.sprite = _disconnectedSprite;
            _connectionButton.gameObject.SetActive(true);

            _disconnectionButton.gameObject.SetActive(false);
            _leaderboardButton.gameObject.SetActive(false);
            _achievementButton.gameObject.SetActive(false);
        }

        public void OnConnection()
        {
            PluginUtils.shared.PlayServicesLogin();
        }

        public void OnDeconnection()
        {
            PluginUtils.shared.PlayServicesLogout();
        }

    }
}
