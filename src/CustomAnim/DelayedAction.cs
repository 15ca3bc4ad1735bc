/*
 * Runs a timer with nothing to interpolate and flags itself for removal once the timer elapses or
 * its state is finished. On removal it fires the end callbacks if doOnEnd is set.
 */
using UnityEngine;

namespace CustomAnim
{
	public class DelayedAction : MemoryManagement.Resource<DelayedAction>, IAnim
	{
		[SerializeField] 
		private TimerAnim _timer;

		[SerializeField] 
		private IAnimState _state;

		private bool _toRemove;
		
		void IAnim.Actualize(float dt)
		{
			// While paused the timer gets no dt, so the delay is frozen rather than skipped.
			if (_state.isPaused)
			{
				return;
			}

			if (_state.isFinished)
			{
				_toRemove = true;
				return;
			}
			
			if (!_timer.Actualize(dt))
			{
				_toRemove = true;
			}
		}

		void IAnim.OnRemove()
		{
			if (_state.doOnEnd)
			{
				_timer.DoOnEnd();
			}
			Release();
			_timer.Release();
		}

		public bool toRemove
		{
			get { return _toRemove; }
		}
		
		public void Init(TimerAnim timer, IAnimState state)
		{
			_timer = timer;
			_state = state;
			_toRemove = false;
		}
	}
}
