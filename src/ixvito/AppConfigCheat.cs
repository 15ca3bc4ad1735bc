/*
 * Turns the object's image into a hidden button that counts taps. Once thirteen taps have been
 * counted, the freeze sound plays and the unlock-all flag is toggled three seconds after the last
 * tap.
 */
using CustomTools;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    public class AppConfigCheat : MonoBehaviour
    {
        Button _button;

        int _counter;
        float _delay;

        private void Start()
        {
            GetComponent<Image>().raycastTarget = true;

            _button = gameObject.AddComponent<Button>();
            _button.onClick.AddListener(OnClickEvent);
        }

        private void OnEnable()
        {
            _counter = 0;
            _delay = 0;
        }

        private void Update()
        {
            // Taps before the thirteenth never expire, whatever their spacing. The count resets
            // only on enable or after a toggle.
            if (_counter < 13) return;

            _delay -= Time.deltaTime;

            if (_delay <= 0)
            {
                _counter = 0;
                _delay = 0;
                MonoSingleton<BubbleLibrary>.instance.PlayFreezeSound();
                AppConfig.CheatCode_UnlockAll = !AppConfig.CheatCode_UnlockAll;
            }
        }

        public void OnClickEvent()
        {
            // Each tap restarts the three-second wait, so tapping past thirteen postpones the
            // toggle.
            _delay = 3;
            _counter++;
        }

    }

}
