// Stand-in for the publisher's native Android plugin (AndroidPlugin): in-app billing. There is no
// store, so every purchase and restore answers unpaid, through the message the native side sends to
// the game's "Plugin" object: transactionNok("<type>/<product id>").
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugin
{
    public static class Inapp
    {
        // The game's InAppType codes the native side answers with.
        private const int InAppFailed = 3;
        private const int InAppRestoredFailed = 5;

        private static readonly List<string> _products = new List<string>();

        public static void addProduct(string identifier)
        {
            Console.WriteLine("[AndroidPlugin] Inapp.addProduct(" + identifier + ")");
            if (!_products.Contains(identifier))
                _products.Add(identifier);
        }

        // No store, so no product details (prices) come back.
        public static void loadProductDetails()
        {
            Console.WriteLine("[AndroidPlugin] Inapp.loadProductDetails()");
        }

        public static void purchaseItem(string identifier, string developerPayload)
        {
            Console.WriteLine("[AndroidPlugin] Inapp.purchaseItem(" + identifier + ", " + developerPayload + "): unpaid");
            SendToPlugin("transactionNok", InAppFailed + "/" + identifier);
        }

        public static void loadPurchaseDetails()
        {
            Console.WriteLine("[AndroidPlugin] Inapp.loadPurchaseDetails(): nothing bought");
            foreach (string identifier in _products)
                SendToPlugin("transactionNok", InAppRestoredFailed + "/" + identifier);
        }

        // What the native side's UnitySendMessage("Plugin", method, message) does.
        private static void SendToPlugin(string method, string message)
        {
            foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.gameObject.name == "Plugin")
                {
                    behaviour.gameObject.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
                    return;
                }
            }
        }
    }
}
