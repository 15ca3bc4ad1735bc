/*
 * Offers a timed double-coins bonus in Challenge mode. After a random wait, HandleDisplay shows a
 * panel, and accepting it runs a rewarded video whose success stores the bonus start time in
 * player prefs. Whether the bonus is running is always computed from that stored time and
 * _bonusTimeInMinutes, so it carries across sessions. Callers pass an onEnd callback, which runs
 * when the panel is skipped or declined, or when the video succeeds. DoubleCoinTranslate passes
 * the bonus length in whole hours to its base class.
 */
using CustomTools;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    public class DoubleCoinTranslate : MyCollection.SingleMultipleTranslate
    {
        protected override int value
        {
            get
            {
                return InGameDoubleCoins.instance.totalBonusInHours;
            }
        }
    }

    public class InGameDoubleCoins : MonoSingleton<InGameDoubleCoins>
    {
        [SerializeField, MinMax(10, 1000)] Vector2 _rangeInSecondBeforeFirstApparition;
        [SerializeField] float _bonusTimeInMinutes;
        [SerializeField, MinMax(10, 1000)] Vector2 _rangeInSecondBeforeOtherApparitions;
        [SerializeField] Pan _inGameDoubleCoinsPan;
        [SerializeField] GameObject _button;

        bool _isFirstApparition;
        DateTime _apparitionCheck;
        float _nextApparitionInSecond;
        public DateTime lastTime
        {
            get { return MyCollection.PlayerPrefData.instance.LastStartBonus.val; }
            private set { MyCollection.PlayerPrefData.instance.LastStartBonus.val = value; }
        }
        public bool doubleActive
        {
            get
            {
                var span = DateTime.Now.Subtract(lastTime);
                var lastBonus = (float)span.TotalMinutes;
                // True while fewer minutes than _bonusTimeInMinutes have passed since lastTime,
                // for example 30 minutes into a 60-minute bonus.
                return lastBonus < _bonusTimeInMinutes;
            }
        }
        bool doubleReady
        {
            get
            {
                var span = DateTime.Now.Subtract(_apparitionCheck);
                var sinceCheck = (float)span.TotalSeconds;
                // Ready once more seconds than the random wait have passed since RefreshTimers
                // last ran.
                return sinceCheck > _nextApparitionInSecond;
            }
        }
        public int TotalBonusTimeInSeconds
        {
            get { return (int)(_bonusTimeInMinutes * 60); }
        }

        public int totalBonusInHours
        {
            // The cast applies before the division, so this gives whole hours rounded down: 90
            // minutes gives 1 and 59 gives 0.
            get { return (int)_bonusTimeInMinutes / 60; }
        }

        private void Start()
        {
            bool hasBonus = doubleActive;
            // Only a session that starts without an active bonus schedules a first offer, drawn
            // from the first-apparition range.
            _isFirstApparition = !hasBonus;

            if (_isFirstApparition)
            {
                RefreshTimers();
            }
            _button.SetActive(hasBonus);
        }

        void RefreshTimers()
        {
            var rangeUsed = _isFirstApparition ? _rangeInSecondBeforeFirstApparition : _rangeInSecondBeforeOtherApparitions;
            _nextApparitionInSecond = UnityEngine.Random.Range(rangeUsed.x, rangeUsed.y);
            _apparitionCheck = DateTime.Now;
        }

        System.Action _onEnd;

        public void HandleDisplay(System.Action onEnd)
        {
            // Outside Challenge mode, or while the bonus runs, the flow continues straight away
            // with no panel.
            if (MainManager.instance.mode != EGameMode.Challenge || doubleActive)
            {
                if (onEnd != null)
                    onEnd();
                return;
            }
            if (doubleReady)
            {
                Display(onEnd);
            }
            else
            {
                if (onEnd != null)
                    onEnd();
            }
        }

        void Display(System.Action onEnd)
        {
            // From now on RefreshTimers draws waits from the other-apparitions range, because it
            // reads this flag.
            _isFirstApparition = false;
            _onEnd = onEnd;
            _inGameDoubleCoinsPan.gameObject.SetActive(true);
        }

        public void OnYes()
        {
            MyCollection.VideoHandle.instance.OnVideo(
                OnVideoSuccess,
                "x2CoinsInGame"
            );
        }
        private void OnVideoSuccess()
        {
            // Starting the bonus only means writing now as the stored start time; doubleActive and
            // the timer read it from there.
            lastTime = DateTime.Now;
            _inGameDoubleCoinsPan.gameObject.SetActive(false);
            _button.SetActive(true);
            if (_onEnd != null)
            {
                _onEnd();
            }
        }

        public void OnNo()
        {
            // Declining draws a new wait, so the panel is offered again later.
            RefreshTimers();
            _inGameDoubleCoinsPan.gameObject.SetActive(false);
            if (_onEnd != null)
            {
                _onEnd();
            }
        }
    }
}
