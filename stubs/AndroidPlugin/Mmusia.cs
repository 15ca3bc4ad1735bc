// Stand-in for the publisher's native Android plugin (AndroidPlugin): its cross-promotion and
// rating pages. Each call prints what it was asked.
using System;

namespace AndroidPlugin
{
    public static class Mmusia
    {
        public static void showMoreGames()
        {
            Console.WriteLine("[AndroidPlugin] Mmusia.showMoreGames()");
        }

        public static void showOtherGames()
        {
            Console.WriteLine("[AndroidPlugin] Mmusia.showOtherGames()");
        }

        public static void showNews()
        {
            Console.WriteLine("[AndroidPlugin] Mmusia.showNews()");
        }

        public static void startAsk4Rate()
        {
            Console.WriteLine("[AndroidPlugin] Mmusia.startAsk4Rate()");
        }

        public static void showAsk4Rate()
        {
            Console.WriteLine("[AndroidPlugin] Mmusia.showAsk4Rate()");
        }
    }
}
