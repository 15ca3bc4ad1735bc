/*
 * Shows the remaining double-coins time as MM:SS, recomputed every frame from the stored start
 * time, and hides its object once the bonus ends.
 */
using CustomTools;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    public class TimerDoubleCoins : MonoBehaviour
    {
        [SerializeField] Text _timer;
        private void OnEnable()
        {
            Refresh();
        }

        void Refresh()
        {
            if (!InGameDoubleCoins.instance.doubleActive)
            {
                gameObject.SetActive(false);
                return;
            }
            var t = InGameDoubleCoins.instance.lastTime;
            var s = System.DateTime.Now.Subtract(t);
            // Remaining seconds are the bonus length minus elapsed time; for example, 3600 minus
            // 600 gives 3000.
            var ss = InGameDoubleCoins.instance.TotalBonusTimeInSeconds - (float)s.TotalSeconds;
            var v = Utils.ToTimeMMSS(ss);
            _timer.text = v;
        }

        void LateUpdate()
        {
            Refresh();
        }
    }
}
