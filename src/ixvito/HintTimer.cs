/*
 * Mirrors Hint's readiness onto the UI. The countdown text is refreshed every frame, and the ready
 * or not-ready event fires on enable and after that only when the state changes.
 */
namespace ixvito 
{
	using UnityEngine;
	using UnityEngine.Events;
	using CustomTools;
	using UnityEngine.UI;

	public class HintTimer : MonoBehaviour 
	{
		[SerializeField]
		Text 		_timer;

		[SerializeField]
		UnityEvent 	_onReady;

		[SerializeField]
		UnityEvent	_onNotReady;

		bool _stateLastFrame;

		void OnEnable()
		{
			_stateLastFrame 	= MonoSingleton<Hint>.instance.isReady;
			_timer.text 		= MonoSingleton<Hint>.instance.timeDisplay;

			if(_stateLastFrame)
			{
				_onReady.Invoke();
			}
			else
			{
				_onNotReady.Invoke();
			}
		}

		/// <summary>
		/// LateUpdate reads Hint after this frame's Update calls, during which Hint refreshes its
		/// state.
		/// </summary>
		void LateUpdate()
		{
			_timer.text 				= MonoSingleton<Hint>.instance.timeDisplay;

			bool ready = MonoSingleton<Hint>.instance.isReady;

			if(ready != _stateLastFrame)
			{
				if(ready)
				{
					_onReady.Invoke();
				}
				else
				{
					_onNotReady.Invoke();
				}

				_stateLastFrame = ready;
			}
		}
	}
}
