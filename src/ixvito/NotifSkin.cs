/*
 * Turns on a notification object once the player's coins cover the price of the skin at a saved
 * progression index, and advances that index when an active notification is dismissed. Update
 * polls every _refreshDeltaTime seconds. Refresh can only switch the notification on; only
 * Desactivate switches it off.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class NotifSkin : MonoSingleton<NotifSkin>
    {
        [SerializeField] GameObject _notif;

        [SerializeField] SkinSelector _skinSelector;

        [SerializeField] float _refreshDeltaTime = 0.3f;
        float _time;

        bool _active;

        void Update()
        {
            _time += Time.deltaTime;

            bool refresh = false;
            // Draining all the time that has built up means a long frame triggers a single Refresh
            // rather than one per missed interval.
            while (_time > _refreshDeltaTime)
            {
                _time -= _refreshDeltaTime;
                refresh = true;
            }

            if (refresh)
                Refresh();
        }

        void Refresh()
        {
            int dum = MyCollection.PlayerPrefData.instance.NotifSkinProgression.val;
            int cost = _skinSelector.GetCoinPrice(dum);

            if (MonoSingleton<Wallet>.instance.coins >= cost)
            {
                Activate();
            }
        }

        public void Activate()
        {
            _active = true;
            _notif.SetActive(true);
        }

        /// <summary>
        /// The progression only advances if the notification was active, so repeated calls with no
        /// new activation in between don't advance it again.
        /// </summary>
        public void Desactivate()
        {
            if(_active)
            {
                MyCollection.PlayerPrefData.instance.NotifSkinProgression.val++;
            }
            _active = false;
            _notif.SetActive(false);
        }
    }
}
