/*
 * Shows the current reward amount when enabled, or hides itself if the reward is zero. Otherwise
 * it fires _onDisplay immediately, or after _delayBeforeEvents seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CustomTools;

namespace ixvito
{
    public class RewardText : MonoBehaviour
    {
        [SerializeField] private float _delayBeforeEvents;
        [SerializeField] private CustomCount _reward;
        [SerializeField] private UnityEvent _onDisplay;

        private void OnEnable()
        {
            _reward.count = Reward.instance.reward;
            if (_reward.count == 0)
            {
                gameObject.SetActive(false);
            }
            else if (_delayBeforeEvents == 0.0f)
            {
                OnDisplay();
            }
            else
            {
                // The delayed call is made by method name, so the string must keep matching
                // OnDisplay. A zero delay calls it directly in the same frame.
                Invoke("OnDisplay", _delayBeforeEvents);
            }
        }

        private void OnDisplay()
        {
            _onDisplay.Invoke();
        }

        private void OnDisable()
        {
            gameObject.SetActive(false);
        }
    }
}
