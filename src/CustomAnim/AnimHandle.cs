/*
 * Holds the flags a caller uses to steer one running animation, which reads them through
 * IAnimState. The caller finishes, pauses or resets through the public methods. The animation
 * checks the flags on each update and calls OnFinish when it ends by itself.
 */
using UnityEngine;

namespace CustomAnim
{
	[System.Serializable]
	public class AnimHandle : IAnimState
	{
		private IAnim _anim;
		
		[SerializeField] 
		private bool _isFinished;

		[SerializeField] 
		private bool _isPaused;
		
		[SerializeField]
		private bool _setAtEnd = true;

		[SerializeField]
		private bool _doOnEnd = true;

		bool IAnimState.isPaused
		{
			get { return _isPaused; }
		}

		bool IAnimState.setAtEnd
		{
			get { return _setAtEnd; }
		}

		bool IAnimState.doOnEnd
		{
			get { return _doOnEnd; }
		}
		
		public bool isFinished { get { return _isFinished; } }

		/// <summary>
		/// Ends the animation without snapping to its end values. setAtEnd is cleared even if it
		/// was already finished, but doOnEnd only takes the new value on the first stop or finish.
		/// </summary>
		public void Stop(bool doOnEnd = true)
		{
			if (!isFinished)
			{
				_isFinished = true;
				_doOnEnd = doOnEnd;
			}
			_setAtEnd = false;
		}

		/// <summary>
		/// Ends the animation and asks for the end values to be applied. It does nothing once
		/// finished, so an earlier Stop's choices stand.
		/// </summary>
		public void Finish(bool doOnEnd = true)
		{
			if (isFinished)
			{
				return;
			}
			
			_isFinished = true;
			_setAtEnd = true;
			_doOnEnd = doOnEnd;
		}

		/// <summary>
		/// Pausing a finished animation is ignored. Only Reset clears the pause here.
		/// </summary>
		public void Pause()
		{
			if (isFinished)
			{
				return;
			}

			_isPaused = true;
		}

		/// <summary>
		/// Puts every flag back to its default so the same handle can drive a new run.
		/// </summary>
		public void Reset()
		{
			_isFinished = false;
			_setAtEnd = true;
			_doOnEnd = true;
			_isPaused = false;
		}

		public void OnFinish()
		{
			_isFinished = true;
		}
	}
}
