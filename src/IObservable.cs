/*
 * Contract for a value that can be read and that notifies registered callbacks with that value.
 */
using System;
using UnityEngine;

public interface IObservable<T>
{
    T Get();
    void addObserver(Action<T> act);
    void removeObserver(Action<T> act);
}
