/*
 * Guides the player through a stored solution and runs a reload timer for the hint. Init registers
 * a tap callback and an empty-board callback. A tap on the expected cell advances to the next
 * step, and any other tap stops the guide. The pointer shows the next step at once when no tokens
 * are in play, otherwise when the token list empties. Separately, Update compares now with a
 * timestamp held in PlayerPrefData to set isReady and the remaining-time text.
 */
namespace ixvito
{
	using System.Collections.Generic;
	using CustomTools;
	using MyCollection;
	using UnityEngine;

    public class Hint : MonoSingleton<Hint> 
	{
		[SerializeField, Header("Linking")]
		HintPointer			_pointer;

		[SerializeField]
		ShadowHint			_shadow;

		[SerializeField, Header("Options")]
		bool				_showShadow = true;

		[SerializeField]
		int 				_crystalCount = 1;

		[SerializeField, Header("Hint Reload")]
		int 				_reloadTimeInMinutes = 5;

		bool				_isActive;
		int					_solIndex;
		List<DTouch>		_solution;

		Callback<IBubble>	_onBubbleCallback;
		Callback			_onEmptyBoardCallback;

		bool				_isReady;
		string				_timeDisplay;


		public bool isActive
		{
			get { return _isActive; }
		}

		public bool isReady
		{
			get { return _isReady; }
		}

		public string timeDisplay
		{
			get { return _timeDisplay; }
		}

		public int crystalCost
		{
			get { return _crystalCount; }
		}

		/// <summary>
		/// Stored in PlayerPrefData rather than on this object.
		/// </summary>
		System.DateTime lastTime
		{
			get 
			{ 
				return MonoSingleton<PlayerPrefData>.instance.LastVideoForHint.val; 
			}

			set 
			{ 
				MonoSingleton<PlayerPrefData>.instance.LastVideoForHint.val = value; 
			}
		}

		void Awake()
		{
			_onBubbleCallback 			= new Callback<IBubble>(OnBubble);
			_onEmptyBoardCallback 		= new Callback(OnEmptyBoard);
		}
	
		void Update() 
		{
			RefreshVideo();
		}

		public void RestartTimer()
		{
			lastTime = System.DateTime.Now;
		}

		void RefreshVideo()
		{
			System.TimeSpan difference 	= System.DateTime.Now.Subtract(lastTime);
			float elapsedTimeMinutes 	= (float)difference.TotalMinutes;

			// Ready only once strictly more than the reload time has passed, so with 5 minutes an
			// elapsed time of exactly 5:00 is not ready.
			_isReady  					= elapsedTimeMinutes > _reloadTimeInMinutes;

			// Once ready, _timeDisplay keeps the last value it was given.
			if(! _isReady)
			{
				SetTimeDisplayer(difference);			
			}
		}

		void SetTimeDisplayer(System.TimeSpan t)
		{
			// Remaining time is the reload span minus elapsed time: 5 minutes with 3:20 elapsed
			// leaves 100 seconds, formatted by Utils.ToTimeMMSS.
			System.TimeSpan r 	= new System.TimeSpan(0, _reloadTimeInMinutes, 0);
			r 					= r.Subtract(t);

			_timeDisplay 		= Utils.ToTimeMMSS((float)r.TotalSeconds);
		}

		public void OnBubble(IBubble bb)
		{
			// The bubble's x is compared with the step's column and its y with the step's row.
			if(bb.coord.x == _solution[_solIndex].Col && bb.coord.y == _solution[_solIndex].Row)
			{
				GoNext();
			}
			else
			{
				Stop();
			}
		}

		void OnEmptyBoard()
		{
			DisplayPointerAt(_solution[_solIndex]);
		}

		public void Init(List<DTouch> solution)
		{
			_isActive 	= true;
			_solIndex 	= 0;
			_solution 	= solution;

			// Callbacks are added on each Init call; Stop deactivates them.
			MonoSingleton<InputManager>.instance.onBubble.Add(_onBubbleCallback);
			MonoSingleton<TokenArray>.instance.onEmptyBoard.Add(_onEmptyBoardCallback);
			_pointer.gameObject.SetActive(false);
		}

		public void ShowPointer()
		{
			_pointer.gameObject.SetActive(true);
			_pointer.Init();
			DisplayPointerAt(_solution[_solIndex]);
		}

		public DTouch GetCurrent()
		{
			return _solution[_solIndex];
		}

		void GoNext()
		{
			_solIndex ++;

			// Past the last step the guide ends. While tokens are still in play the pointer hides,
			// and OnEmptyBoard shows the next step once they are gone.
			if(_solIndex >= _solution.Count)
			{
				Stop();
			}
			else if(MonoSingleton<TokenArray>.instance.Count == 0)
			{
				DisplayPointerAt(_solution[_solIndex]);
			}
			else
			{
				HidePointer();
			}
		}

		public void Stop()
		{
			_isActive = false;
			_onBubbleCallback.Desactivate();
			_onEmptyBoardCallback.Desactivate();

			HidePointer();
		}

		void HidePointer()
		{
			_pointer.StopAnim();
			_pointer.gameObject.SetActive(false);
			_shadow.gameObject.SetActive(false);
		}

		void DisplayPointerAt(DTouch touch)
		{
			Vector2i coord = new Vector2i(touch.Col, touch.Row);

			// The shadow is optional; the pointer is shown in every case.
			if(_showShadow)
			{
				_shadow.DisplayAt(coord);				
			}

			_pointer.gameObject.SetActive(true);
			_pointer.SetPosition(touch);

			_pointer.StartAnim();
		}
	}
}
