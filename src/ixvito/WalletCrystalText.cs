/*
 * Keeps a crystal counter in step with the Wallet. On enable, it snaps the count to the current
 * amount; LateUpdate then watches for changes and, when the wallet allows auto refresh, animates
 * the count toward the new value. AddReward forces the same animated update.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomTools;

namespace ixvito
{
    public class WalletCrystalText : MonoBehaviour
    {
        [SerializeField] CustomCount _crystals;
        [SerializeField] CustomAnim.AnimCount _animCount;
        [SerializeField] float _countDuration;
        [SerializeField] CustomAnim.GenericScale _scaleAnim;

        int _currentTarget;

        void OnEnable()
        {
            _scaleAnim.transform.localScale = Vector3.one;

            _crystals.count = MonoSingleton<Wallet>.instance.crystals;
            _currentTarget = _crystals.count;
        }

        void LateUpdate()
        {
            // _currentTarget updates even when auto refresh is off, so that change is never
            // animated by LateUpdate; only a later Refresh shows it.
            if (_currentTarget != MonoSingleton<Wallet>.instance.crystals)
            {
                _currentTarget = MonoSingleton<Wallet>.instance.crystals;
                if (MonoSingleton<Wallet>.instance.crystalsAutoRefresh)
                {
                    Refresh();
                }
            } 
        }

        public void AddReward()
        {
            Refresh();
        }

        void Refresh()
        {
      
            int v = MonoSingleton<Wallet>.instance.crystals;

            // The scale pulse plays only when the new value is above the count currently
            // displayed, not on decreases.
            if (v > _crystals.count)
            {
                _scaleAnim.StartAnim();
            }

            _animCount.count.StartAnim(v, _countDuration);
            _currentTarget = v;
        }
    }
}
