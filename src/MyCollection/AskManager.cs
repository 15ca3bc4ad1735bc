/*
 * Runs at most one prompt per finished game, rotating through registered prompts by a persisted
 * index. DisplayThen stores the action to run afterwards. A prompt that shows its panel takes
 * over, and the stored action runs only when that prompt calls DisplayNextScreen; otherwise the
 * action runs at once.
 */
using CustomTools;
using System.Collections.Generic;
using UnityEngine;

namespace MyCollection
{
    public class AskManager : MonoSingleton<AskManager>
    {
        private PlayerPreference currentIndex => PlayerPrefData.instance.AskManager_CurrentIndex;
        private System.Action _next;
        private List<IAsk> _asks = new List<IAsk>();
        public void DisplayThen(System.Action next)
        {
            _next = next;
            ManagerAsk(0);
        }

        public void DisplayNextScreen()
        {
            _next.Invoke();
        }

        /// <summary>
        /// Called only with 0, so the count check fires only when no prompts are registered.
        /// </summary>
        private void ManagerAsk(int elementDone)
        {
            if (_asks.Count == 0 || elementDone == _asks.Count)
            {
                DisplayNextScreen();
                return;
            }

            var state = _asks[currentIndex.val].OnFinishedGame();
            switch (state)
            {
                case AskState.Active:
                    IncrementCurrentIndex();
                    break;
                // Wait keeps the index, so the same prompt is polled again next game and the
                // others are not consulted until it shows or skips.
                case AskState.Wait:
                    DisplayNextScreen();
                    break;
                // A passed prompt advances the index, but this game shows nothing; the next prompt
                // is tried the next game.
                case AskState.Skip:
                    IncrementCurrentIndex();
                    DisplayNextScreen();
                    break;
            }
        }

        private void IncrementCurrentIndex()
        {
            currentIndex.val++;
            if (currentIndex.val >= _asks.Count)
                currentIndex.val = 0;
        }

        /// <summary>
        /// Keeps _asks sorted by order. An equal order goes after the existing entries: orders 1
        /// and 3 plus a new 3 give 1, 3, 3.
        /// </summary>
        public void Register(int order, IAsk ask)
        {
            for (int i = 0; i < _asks.Count; i++)
            {
                if (order < _asks[i].order)
                {
                    _asks.Insert(i, ask);
                    return;
                }
            }
            _asks.Add(ask);
        }
    }
}
