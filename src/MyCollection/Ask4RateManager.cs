/*
 * Rating prompt that AskManager polls after each finished game, in its registered position. A
 * persisted counter shows the panel on every _time-th poll until the player answers yes or no.
 * Either answer sets the persisted pass flag, so later polls skip it. Declining opens a feedback
 * panel. Each exit path hides the prompt and hands control back to AskManager so it can continue
 * to the next screen.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomTools;
using UnityEngine.EventSystems;

namespace MyCollection
{
    public class Ask4RateManager : MonoSingleton<Ask4RateManager>, IAsk
    {
        [SerializeField]
        private int _time;

        [SerializeField]
        private int _order;
        public int order => _order;

        [SerializeField]
        private TranslatedString _title;

        [SerializeField]
        private GameObject _askForRatePan;

        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Pan _sendFeedback;

        private PlayerPreference currentTime => PlayerPrefData.instance.Ask4Rate_CurrentTime;
        private PlayerPreferenceBool pass => PlayerPrefData.instance.Ask4Rate_Pass;

        private void Start()
        {
            AskManager.instance.Register(_order, this);

            // Substitutes the translated app name for the %1s placeholder in the configured title.
            var title = _title.str.Replace("%1s", TextManager.translate["app_name"]);
            _titleText.text = title;
        }

        public AskState OnFinishedGame()
        {
            if (pass.val)
                return AskState.Skip;

            // With _time 3, the first and second polls return Wait. The third reaches 3, resets
            // the counter to 0, shows the panel and returns Active, leaving AskManager waiting for
            // a button.
            currentTime.val++;
            if (currentTime.val >= _time)
            {
                currentTime.val = 0;
                CommonAnalytics.ShowAsk4RateIngame();
                _askForRatePan.SetActive(true);
                return AskState.Active;
            }

            return AskState.Wait;
        }

        public void OnYes()
        {
            pass.val = true;
            PluginUtils.shared.Ask4RateYes();
            NextScreen();
        }

        /// <summary>
        /// NextScreen is not called here: the prompt stays open until one of the SendFeedback
        /// buttons closes it and resumes the flow.
        /// </summary>
        public void OnNo()
        {
            pass.val = true;
            HandleTracking.instance.Custom("Ask4Rate/No");
            _sendFeedback.gameObject.SetActive(true);
        }

        public void SendFeedback_Yes()
        {
            SendFeedback();
            _sendFeedback.gameObject.SetActive(false);
            NextScreen();
        }

        public void SendFeedback_No()
        {
            HandleTracking.instance.Custom("Ask4Rate/SendFeedback/No");
            _sendFeedback.gameObject.SetActive(false);
            NextScreen();
        }

        /// <summary>
        /// Leaves pass unset, so the counter keeps running and the prompt returns after another
        /// _time games.
        /// </summary>
        public void OnLater()
        {
            CommonAnalytics.Ask4RateClose();
            NextScreen();
        }

        private void NextScreen()
        {
            _askForRatePan.SetActive(false);
            AskManager.instance.DisplayNextScreen();
        }

        private void SendFeedback()
        {
            var email = "support@feedback.example";
            var subject = TextManager.translate["feedbackFor"].Replace("%1s", TextManager.translate["app_name"]);

            HandleTracking.instance.Custom("Ask4Rate/SendFeedback/Yes");
            // The subject is escaped so that spaces and symbols from translations survive in the
            // mailto URL.
            Application.OpenURL("mailto:" + email + "?subject=" + System.Uri.EscapeDataString(subject));
        }
    }
}
