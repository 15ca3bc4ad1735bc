/*
 * Share prompt with the same counting scheme as the rating prompt. AskManager polls it after
 * finished games, and every _time-th poll shows the panel until the player declines. Sharing does
 * not set the pass flag, so the prompt keeps recurring. Each button hides the panel and resumes
 * AskManager's pending action.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomTools;

namespace MyCollection
{
    public class Ask4ShareManager : MonoSingleton<Ask4ShareManager>, IAsk
    {
        [SerializeField]
        private int _time;

        [SerializeField]
        private int _order;
        public int order => _order;

        [SerializeField]
        private TranslatedString _title;

        [SerializeField]
        private GameObject _askForSharePan;

        [SerializeField]
        private Text _titleText;

        private PlayerPreference currentTime => PlayerPrefData.instance.Ask4Share_CurrentTime;
        private PlayerPreferenceBool pass => PlayerPrefData.instance.Ask4Share_Pass;

        private void Start()
        {
            AskManager.instance.Register(_order, this);

            var title = _title.str.Replace("%1s", TextManager.translate["app_name"]);
            _titleText.text = title;
        }

        public AskState OnFinishedGame()
        {
            if (pass.val)
                return AskState.Skip;

            currentTime.val++;
            if (currentTime.val >= _time)
            {
                currentTime.val = 0;
                _askForSharePan.SetActive(true);
                return AskState.Active;
            }

            return AskState.Wait;
        }

        /// <summary>
        /// Sends the shown-panel analytics event. Unlike in the rating prompt, OnFinishedGame does
        /// not send it itself.
        /// </summary>
        public void OnDisplay()
        {
            CommonAnalytics.ShowAsk4ShareIngame();
        }

        /// <summary>
        /// Leaves pass unset, so the share prompt comes back after another _time games.
        /// </summary>
        public void OnYes()
        {
            PluginUtils.shared.OnShare();
            NextScreen();
        }

        public void OnNo()
        {
            pass.val = true;
            CommonAnalytics.Ask4ShareNo();
            NextScreen();
        }

        public void OnLater()
        {
            CommonAnalytics.Ask4ShareClose();
            NextScreen();
        }

        private void NextScreen()
        {
            _askForSharePan.SetActive(false);
            AskManager.instance.DisplayNextScreen();
        }
    }
}
