/*
 * Adds a Button to this object at runtime whose click clears the saved flag that records the
 * Halloween popup as seen, so the popup counts as unseen again.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomTools;

namespace ixvito
{
    public class CheatButton : MonoBehaviour
    {
        Button _button;

        void OnEnable()
        {
            // The null check means that enabling the object again reuses the first Button and does
            // not add and wire a second one.
            if (_button == null)
            {
                _button = gameObject.AddComponent<Button>();
                _button.onClick.RemoveAllListeners();
                _button.onClick.AddListener(() => { Cheat(); });
            }
        }
        public void Cheat() {
            MyCollection.PlayerPrefData.instance.SawHalloweenPopup.val = false;
        }
    }
}
