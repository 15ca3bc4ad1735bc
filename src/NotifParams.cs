/*
 * A local notification to schedule: when it fires, its text, and the id that names it.
 */
using System;

public class NotifParams
{
    public readonly DateTime date;
    public readonly string text;
    public readonly string id;

    public NotifParams(DateTime date, string text, string id)
    {
        this.date = date;
        this.text = text;
        this.id = id;
    }
}
