/*
 * Schedules and clears the game's local notifications through PluginScript.
 */
using System;

public class LocalNotif
{
    public static LocalNotif I { get; } = new LocalNotif();

    public void clear()
    {
        PluginScript.Instance.cancelAllNotifications();
    }

    // A notification already due fires at once.
    public void addNotif(NotifParams notif)
    {
        int seconds = Math.Max(0, (int)(notif.date - DateTime.Now).TotalSeconds);
        PluginScript.Instance.notify(seconds, notif.text);
    }
}
