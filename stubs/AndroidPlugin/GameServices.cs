// Stand-in for the publisher's native Android plugin (AndroidPlugin): Google Play game services.
// The player stays signed out: a sign-in fails through the event handler, the rest prints.
using System;

namespace AndroidPlugin
{
    public static class GameServices
    {
        /// <summary>
        /// This stub always returns false, so callers take their signed-out path; the native plugin
        /// reports the real sign-in state.
        /// </summary>
        public static bool isSignedIn()
        {
            return false;
        }

        public static void signIn()
        {
            Console.WriteLine("[AndroidPlugin] GameServices.signIn(): stays signed out");
            if (Core.handler != null)
                Core.handler.GameServices_onSignInFailed();
        }

        public static void signOut()
        {
            Console.WriteLine("[AndroidPlugin] GameServices.signOut()");
        }

        public static class Achievements
        {
            public static void unlock(string id)
            {
                Console.WriteLine("[AndroidPlugin] GameServices.Achievements.unlock(" + id + ")");
            }

            public static void increment(string id, int increment)
            {
                Console.WriteLine("[AndroidPlugin] GameServices.Achievements.increment(" + id + ", " + increment + ")");
            }

            public static void show()
            {
                Console.WriteLine("[AndroidPlugin] GameServices.Achievements.show()");
            }
        }

        public static class Leaderboards
        {
            public static void submitScore(string id, long score)
            {
                Console.WriteLine("[AndroidPlugin] GameServices.Leaderboards.submitScore(" + id + ", " + score + ")");
            }

            public static void show(string id)
            {
                Console.WriteLine("[AndroidPlugin] GameServices.Leaderboards.show(" + id + ")");
            }

            public static void showAll()
            {
                Console.WriteLine("[AndroidPlugin] GameServices.Leaderboards.showAll()");
            }
        }

        public static class Quests
        {
            public enum Select { SELECT_ALL_QUESTS }

            public static void show(Select select)
            {
                Console.WriteLine("[AndroidPlugin] GameServices.Quests.show(" + select + ")");
            }
        }

        public static class Events
        {
            public static void increment(string id, int increment)
            {
                Console.WriteLine("[AndroidPlugin] GameServices.Events.increment(" + id + ", " + increment + ")");
            }
        }

        public static class AppState
        {
            public static void updateImmediate(int key, byte[] data)
            {
                Console.WriteLine("[AndroidPlugin] GameServices.AppState.updateImmediate(" + key + ", " + data.Length + " bytes)");
            }
        }
    }
}
