/*
 * Halloween event popup. Enabling the component marks the popup as seen in player prefs, hides the
 * player panel and fills the three labels in upper case from translated templates. Display keeps a
 * callback and shows the panel. After hides the panel and runs that callback, so After is only
 * meant to follow a Display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomTools;

namespace ixvito
{
    public class HalloweenEventPopup : MonoBehaviour
    {
        [SerializeField] Pan _pan;
        [SerializeField] Text _miniGame;
        [SerializeField] Text _skins;
        [SerializeField] Text _levels;
        [SerializeField] TranslatedString _miniGameTemplate;
        [SerializeField] TranslatedString _skinTemplate;
        [SerializeField] TranslatedString _levelTemplate;

        Action _after;

        void OnEnable()
        {
            MyCollection.PlayerPrefData.instance.SawHalloweenPopup.val = true;
            PlayerPanel.instance.Hide();
            Refresh();
        }

        void Refresh()
        {
            _miniGame.text = _miniGameTemplate.str.ToUpper();
            // The counts are fixed text placed before the template, so a template "skins" gives "6
            // SKINS".
            _skins.text = "6 " + _skinTemplate.str;
            _skins.text = _skins.text.ToUpper();

            _levels.text = "300 " + _levelTemplate.str;
            _levels.text = _levels.text.ToUpper();
        }

        public void Display(Action after) {
            _after = after;
            _pan.gameObject.SetActive(true);
        }

        public void After()
        {
            _pan.gameObject.SetActive(false);
            _after();
        }

        public bool HaveSeenHalloweenEvent() {
            return MyCollection.PlayerPrefData.instance.SawHalloweenPopup.val;
        }
    }
}
