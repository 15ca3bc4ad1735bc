/*
 * Contracts for indexed, stored preference arrays of ints, bools and dates in one to three
 * dimensions. Each one exposes an indexer and an onchange event whose arguments are the index or
 * indices followed by the value. Each also offers addOnChange for a callback that takes no
 * arguments.
 */
using System;
using UnityEngine;

public interface IPlayerPreferenceArrayInt
{
    event Action<int, int> onchange;
    void addOnChange(Action a);
    int this[int index] { get; set; }
}

public interface IPlayerPreferenceArray2DInt
{
    event Action<int, int, int> onchange;
    void addOnChange(Action a);
    int this[int index1, int index2] { get; set; }
}

public interface IPlayerPreferenceArray2DBool
{
    event Action<int, int, bool> onchange;
    void addOnChange(Action a);
    bool this[int index1, int index2] { get; set; }
}

public interface IPlayerPreferenceArray3DBool
{
    event Action<int, int, int, bool> onchange;
    void addOnChange(Action a);
    bool this[int index1, int index2, int index3] { get; set; }
}

public interface IPlayerPreferenceArrayDateTime
{
    event Action<int, DateTime> onchange;
    void addOnChange(Action a);
    DateTime this[int index] { get; set; }
}
