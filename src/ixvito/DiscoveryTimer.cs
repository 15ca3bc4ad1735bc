/*
 * Copies DiscoveryManager's shared label into a Text on enable and in every LateUpdate, which runs
 * after the manager's Update has refreshed it, and can show _toDisable only while the manager is
 * not ready.
 */
using CustomTools;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    public class DiscoveryTimer : MonoBehaviour
    {
        [SerializeField]
        Text _timer;

        [SerializeField]
        GameObject _toDisable;
        [SerializeField]
        bool _disableWhenNo;

        private void OnEnable()
        {
            Refresh();
        }

        void Refresh()
        {
            _timer.text = DiscoveryManager.instance.timerString;

            if (_disableWhenNo)
            {
                _toDisable.SetActive(!DiscoveryManager.instance.ready);
            }
        }

        private void LateUpdate()
        {
            Refresh();
        }
    }

}
