/*
 * A date that can be stored in a serialized field, as its ticks; d is the date itself. Left unset,
 * it is DateTime.MinValue.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializableDateTime
{
    [SerializeField]
    private long _ticks;

    public SerializableDateTime(DateTime d)
    {
        _ticks = d.Ticks;
    }

    public DateTime d
    {
        get { return new DateTime(_ticks); }
    }
}
