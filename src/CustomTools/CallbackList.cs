/*
 * Keeps ordered lists of Callback handles of matching arity and runs the active ones. Adding a
 * handle activates it. The lists have no single removal, so a caller keeps the handle from
 * Add(Action) and mutes it later with Desactivate. After RemoveAll, handles kept elsewhere are
 * never called by this list.
 */
using System;
using CustomTools;
using System.Collections.Generic;

namespace CustomTools
{
    public class CallbackList : IPublicCallList
    {

		private List<Callback> _list = new List<Callback>();

		/// <summary>
		/// create, add and return callback
		/// </summary>
		public Callback Add(Action call)
        {
			var callback = new Callback(call);
			Add(callback);
			return callback;
        }

		/// <summary>
		/// Add a callback
		/// </summary>
		public void Add(Callback callback)
        {
			// Removing first keeps one entry per instance: re-adding an existing callback moves it
			// to the end and reactivates it. Example: with A, B, C registered, adding A again
			// gives B, C, A.
			_list.Remove(callback);
			callback.Activate();
			_list.Add(callback);
		}

		/// <summary>
		/// Call all active callbacks
		/// </summary>
		public void Call()
        {
            // Count is read on every step, so a callback appended by one being called runs in the
            // same pass.
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i].active)
                {
                    _list[i].Call();
                }
            }
        }

		/// <summary>
		/// Remove all callback
		/// </summary>
		public void RemoveAll()
        {
            _list.Clear();
        }
    }

    public class CallbackList<T> : IPublicCallList<T>
    {

		private List<Callback<T>> _list = new List<Callback<T>>();

		/// <summary>
		/// create, add and return callback
		/// </summary>
		public Callback<T> Add(Action<T> call)
        {
			var callback = new Callback<T>(call);
			Add(callback);
			return callback;
		}

		/// <summary>
		/// Add a callback
		/// </summary>
		public void Add(Callback<T> callback)
        {
			_list.Remove(callback);
			callback.Activate();
			_list.Add(callback);
		}

		/// <summary>
		/// Call all active callbacks
		/// </summary>
		public void Call(T param)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i].active)
                {
                    _list[i].Call(param);
                }
            }
        }

		/// <summary>
		/// Remove all callback
		/// </summary>
		public void RemoveAll()
        {
            _list.Clear();
        }
    }

    public class CallbackList<T, U> : IPublicCallList<T, U>
    {

		private List<Callback<T, U>> _list = new List<Callback<T, U>>();

		/// <summary>
		/// create, add and return callback
		/// </summary>
		public Callback<T, U> Add(Action<T, U> call)
        {
			var callback = new Callback<T, U>(call);
			Add(callback);
			return callback;
		}

		/// <summary>
		/// Add a callback
		/// </summary>
		public void Add(Callback<T, U> callback)
        {
			_list.Remove(callback);
			callback.Activate();
			_list.Add(callback);
		}

		/// <summary>
		/// Call all active callbacks
		/// </summary>
		public void Call(T param0, U param1)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i].active)
                {
                    _list[i].Call(param0, param1);
                }
            }
        }

		/// <summary>
		/// Remove all callback
		/// </summary>
		public void RemoveAll()
        {
            _list.Clear();
        }
    }
}
