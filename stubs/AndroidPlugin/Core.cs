// Stand-in for the publisher's native Android plugin (AndroidPlugin): the device and store calls.
// Nothing native is reached; each call prints what it was asked and answers as a plain phone would.
using System;

namespace AndroidPlugin
{
    public static class Core
    {
        public static EventHandler handler { get; private set; }

        // An id the native side would read from the device; fixed so runs repeat.
        public static string deviceUniqueIdentifier => "stand-in-device";

        public static void Initialize(EventHandler eventHandler)
        {
            handler = eventHandler;
            Console.WriteLine("[AndroidPlugin] Core.Initialize(" + eventHandler + ")");
        }

        // A 1080x1920 phone at xxhdpi; defaultDpi is what the native side answers when it cannot tell.
        public static float dpi(int defaultDpi)
        {
            return 480f;
        }

        // The Google Play build, not the Amazon one.
        public static bool IsAmazon()
        {
            return false;
        }

        public static bool HasFacebookApp()
        {
            return false;
        }

        public static string getCountry()
        {
            return "US";
        }

        public static void showGooglePlayGamePage()
        {
            Console.WriteLine("[AndroidPlugin] Core.showGooglePlayGamePage()");
        }

        public static void share(string msg, string subject, string title, string shareURL)
        {
            Console.WriteLine("[AndroidPlugin] Core.share(" + msg + ", " + subject + ", " + title + ", " + shareURL + ")");
        }

        public static void showBrowser(string url)
        {
            Console.WriteLine("[AndroidPlugin] Core.showBrowser(" + url + ")");
        }
    }
}
