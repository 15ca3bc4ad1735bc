/*
 * Editor tool for building tutorial levels by clicking on a live game board. Start sets up the
 * board, tokens, engine and bubble states, and while _run is on, Update reads the mouse and steps
 * the engine. The expected order is Load to pick a pack and level, then editing in creation mode
 * or playing in the other mode. SaveTutorial then solves the level and stores it in _pack, and
 * Write saves the pack. RefreshLevel rebuilds the board from _dataLevel after each edit.
 */
using UnityEngine;
using CustomTools;

namespace ixvito {
	public class TutorialCreation : MonoBehaviour
	{
		[Header("Creation Mode")]
		[SerializeField] private bool _creationMode;
		[SerializeField] [InfoBox("THIS IS TOTALLY UNSAFE! Use this only to create simple tutorials")]
		private bool _manualSolve;
		[SerializeField] private EBubbleType _type;

		[SerializeField] [Header("Load")]
		private TextAsset _packToModify;

		[SerializeField] private bool _saveAtTheEnd;
		[SerializeField] private int _levelIndex;

		[SerializeField] private string _packName;
		[SerializeField] private GameLevel _gameLevel;
		[SerializeField] private DPack _pack;
		[SerializeField] private bool _run;

		[SerializeField] [Range(1, 4)] private int _life = 1;

		[SerializeField] [Header("Others")]
		private int _version = 6;

		[SerializeField] private DLevel _dataLevel = new DLevel();

		private void Start()
		{
			Init();
		}

		private void Init()
		{
			// The game window is computed before the engine is given _gameLevel, and the state
			// library is set up last.
			GameBoard.instance.ComputeGameWindow();
			TokenArray.instance.Init();
			GameEngine.instance.Init(_gameLevel);
			BubbleStateLibrary.instance.Init();
		}

		public void RefreshLevel()
		{
			GameEngine.instance.ClearGame();
			_gameLevel.LoadCustomLevel(_dataLevel);
		}


		public void Load()
		{
			if(_packToModify != null)
            {
				_pack = Loader.instance.ManualLoadAsset(_packToModify, 1);
				// _levelIndex must be within the loaded pack's levels, or this indexing throws.
				_dataLevel = new DLevel(_pack.Levels[_levelIndex]);
			}
			else
            {
				_pack = new DPack();
            }
		}

		public void SaveTutorial()
		{
			if(!_manualSolve)
            {
				// A null result means no solution was found, and the method returns before
				// touching MaxTouches or the pack. With _manualSolve, the Solution already in
				// _dataLevel is used as it stands.
				var list = SolutionFinder.instance.ResolveLevel(ref _dataLevel);
				if(list == null)
                {
					Debug.LogError("Cant resolve level");
					return;
                }
				_dataLevel.Solution = list;
			}
			// The touch limit equals the solution length, so a four-step solution allows four
			// touches.
			_dataLevel.MaxTouches = _dataLevel.Solution.Count;

			if (_saveAtTheEnd)
            {
				Debug.Log("Save level at " + _pack.Levels.Count + " index");
				_pack.Levels.Add(new DLevel(_dataLevel));
			}
			else
            {
				Debug.Log("Save level at " + _levelIndex + " index");
				_pack.Levels[_levelIndex] = new DLevel(_dataLevel);
			}

			Clear();
		}

		public void Clear()
		{
			_dataLevel.Bubbles.Clear();
		}

		public void Write()
		{
			_pack.Version = _version;
			_pack.Name = _packName;
	
			Loader.instance.SavePack(_pack);
		}

		void Update()
		{
			if (!_run) return;
			HandleInputs();

			GameEngine.instance.Actualize();
		}

		private void HandleInputs()
		{
			Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (Input.GetMouseButtonDown(0))
			{
				if (_creationMode)
				{
					bool isOk;
					var closest = GameBoard.instance.GetClosestCoordAt((Vector2)(Vector2i)mouse, out isOk);
					if (isOk)
					{
						bool replaced = false;
						var b = new DBubble(closest.x, closest.y, _life, _type, EBubbleStateType.None);
						// A bubble already at the clicked Col/Row is overwritten rather than
						// stacked; otherwise the new one is appended.
						for (int i = 0; i < _dataLevel.Bubbles.Count; i++)
						{
							if (closest.x == _dataLevel.Bubbles[i].Col && closest.y == _dataLevel.Bubbles[i].Row)
							{
								_dataLevel.Bubbles[i] = b;
								replaced = true;
								break;
							}
						}
						if (!replaced)
							_dataLevel.Bubbles.Add(b);
						RefreshLevel();
					}
				}
				else
				{
					// Outside creation mode the click plays the level, hitting the bubble under
					// the cursor as a touch would.
					var b = _gameLevel.FindAtXYWithBoundsCheck(mouse.x, mouse.y);
					if (b != null)
					{
						b.OnHitFromTouch();
					}
				}
			}
			else if (Input.GetMouseButtonDown(1))
			{
				if (_creationMode)
				{
					bool isOk;
					var closest = GameBoard.instance.GetClosestCoordAt((Vector2)(Vector2i)mouse, out isOk);
					if (isOk)
					{
						for (int i = 0; i < _dataLevel.Bubbles.Count; i++)
						{
							if (closest.x == _dataLevel.Bubbles[i].Col && closest.y == _dataLevel.Bubbles[i].Row)
							{
								_dataLevel.Bubbles.RemoveAt(i);
								break;
							}
						}
						RefreshLevel();
					}
				}
			}

			if(Input.GetKeyDown(KeyCode.Space))
            {
				RefreshLevel();
			}
		}
	}
}
