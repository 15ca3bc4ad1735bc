/*
 * Callback list contracts for zero, one or two arguments. Add takes either a prepared Callback or
 * a plain action, and the second form returns a Callback. RemoveAll empties the list.
 */
using System;

namespace CustomTools
{
    public interface IPublicCallList
    {
        void Add(Callback callback);
        Callback Add(Action call);

        void RemoveAll();
    }

    public interface IPublicCallList<T>
    {
        void Add(Callback<T> callback);
        Callback<T> Add(Action<T> call);

        void RemoveAll();
    }

    public interface IPublicCallList<T, U>
    {
        void Add(Callback<T, U> callback);
        Callback<T, U> Add(Action<T, U> call);

        void RemoveAll();
    }
}
