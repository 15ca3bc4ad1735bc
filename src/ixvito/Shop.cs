/*
 * Controls the single in-app purchase that unlocks the mistery bubble and reacts when its paid
 * state changes. The unlock check first returns false on Amazon builds, then honours the
 * serialized bypass flag, and only then reads the purchase's paid flag. Start subscribes to the
 * purchase's change event, and disables ads right away if the feature is already unlocked. Buying
 * sends a tracking event and starts the purchase. The change callback tracks the result and, on
 * success, refreshes the SkinSelector's mistery pack and disables ads. Restoring does the same
 * refresh and ad removal when the feature reads as paid, then shows a toast.
 */
using UnityEngine;
using CustomTools;
using MyCollection;

namespace ixvito
{
    public class Shop : MonoSingleton<Shop>
    {
        [SerializeField]
        private bool _bypassInapp;
        [SerializeField]
        private InAppRef _misteryBubble;

        public bool misteryBubbleUnlocked
        {
            get
            {
                // The Amazon check comes before the bypass, so the bypass flag cannot unlock the
                // feature on Amazon.
                if (AndroidPlugin.Core.IsAmazon())
                    return false;
                if (_bypassInapp)
                    return true;

                return _misteryBubble.paid;
                
            }
        }

        public string misteryBubblePriceText
        {
            get
            {
                return _misteryBubble.prop.price;
            }
        }

        void Start()
        {
            Init();
        }

        private void Init()
        {
            // Both outcomes reach OnMisteryBubbleBuy, so a failed or cancelled purchase is tracked
            // as well as a successful one.
            _misteryBubble.prop.onchange += (b) => { OnMisteryBubbleBuy(b); };
            if (misteryBubbleUnlocked)
                HandleAds.DisableAds();
        }

        public void BuyMisteryBubble()
        {
            if (AndroidPlugin.Core.IsAmazon())
                return;
            // When the feature is already paid, the call does nothing and sends no tracking.
            if (!_misteryBubble.paid)
            {
                MonoSingleton<HandleTracking>.instance.SkinSelector_Custom("InApp/Buy/Try");
                _misteryBubble.BuyFeature("MisteryBubble");
            }
        }

        private void OnMisteryBubbleBuy(bool bought)
        {
            if (AndroidPlugin.Core.IsAmazon())
                return;
            if (bought)
            {
                MonoSingleton<HandleTracking>.instance.SkinSelector_Custom("InApp/Buy/Ok");
                MonoSingleton<SkinSelector>.instance.RefreshMisteryPack();
                HandleAds.DisableAds();
            }
            else
            {
                MonoSingleton<HandleTracking>.instance.SkinSelector_Custom("InApp/Buy/No");
            }
        }

        public void RestorePurchase()
        {
            if (AndroidPlugin.Core.IsAmazon())
                return;
            PluginScript.Instance.restorePurchases();
            // Paid is read right after the restore call. Ads are removed and the pack is refreshed
            // only if paid is true at that moment, but the restore toast is shown in every
            // non-Amazon case.
            if (_misteryBubble.paid)
            {
                HandleAds.DisableAds();
                MonoSingleton<SkinSelector>.instance.RefreshMisteryPack();
            }
            MonoSingleton<ToastManager>.instance.DisplayRestorePurchase();
        }
    }
}
