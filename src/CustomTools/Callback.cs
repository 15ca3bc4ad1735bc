/*
 * Wraps an Action of zero, one or two arguments with an active flag. The flag starts false and
 * Call never checks it. CallbackList activates a callback when it is added and skips inactive
 * ones, so Desactivate mutes a callback without removing it.
 */
using System;

namespace CustomTools {

	/// <summary>
	/// WARNING : callback are called in same order than they are registered.
	/// </summary>
	public class Callback
    {
		private bool _active;

		private Action _call;

		public Callback(Action call)
        {
			_call = call;
			// Stays inactive until added to a CallbackList or activated by hand.
			_active = false;
		}

		public bool active { get { return _active; } }

		public void Call()
        {
			_call();
        }

		public void Activate()
        {
			_active = true;
        }

		public void Desactivate()
        {
			_active = false;
		}
	}

	public class Callback<T>
	{
		private bool _active;

		private Action<T> _call;

		public Callback(Action<T> call)
		{
			_call = call;
			_active = false;
		}

		public bool active { get { return _active; } }

		public void Call(T param)
		{
			_call(param);
		}

		public void Activate()
		{
			_active = true;
		}

		public void Desactivate()
		{
			_active = false;
		}
	}

	public class Callback<T, U>
	{
		private bool _active;

		private Action<T, U> _call;

		public Callback(Action<T, U> call)
		{
			_call = call;
			_active = false;
		}

		public bool active { get { return _active; } }

		public void Call(T param0, U param1)
		{
			_call(param0, param1);
		}

		public void Activate()
		{
			_active = true;
		}

		public void Desactivate()
		{
			_active = false;
		}
	}
}
