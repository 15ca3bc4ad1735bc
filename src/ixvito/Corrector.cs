/*
 * Batch tool that runs the solver over levels of one pack and writes each solution it finds back
 * into that pack. Start loads the packs, picks the classic or world set, builds the list of level
 * indices (0 to 98, or those read from a text asset) and loads the first level. Update then solves
 * one level per frame and adds up the measured time. After the last index the pack is saved once.
 */
namespace ixvito
{
	using System.Collections.Generic;
	using System.IO;
	using CustomTools;
	using UnityEngine;

	public class Corrector : MonoSingleton<Corrector> 
	{
		[SerializeField]
		bool			_runAll;
		[SerializeField]
		int				_packIndex;
		[SerializeField]
		TextAsset		_toCorrect;
		[SerializeField]
		GameLevel		_level;

		DPack 			_pack;

		double			_timeExec;
		int 			_currentLevel;
		/// <summary>
		/// Level indices to solve, in order; _currentLevel is a position in this list, not a level
		/// index.
		/// </summary>
		List<int>		_levelIndices = new List<int>();

		[SerializeField]
		bool			_runOnClassic = true;

		void Start() 
		{
			MonoSingleton<Loader>.instance.LoadAllPacks();
			MonoSingleton<GameBoard>.instance.ComputeGameWindow();
			MonoSingleton<BubbleStateLibrary>.instance.Init();

			if(_runOnClassic)
			{
				MonoSingleton<Loader>.instance.SetToClassicPacks();				
			}
			else
			{
				MonoSingleton<Loader>.instance.SetToWorldPacks();				
			}

			// Keeps the per-frame solving loop running while the window is not focused.
			Application.runInBackground = true;

			MonoSingleton<GameEngine>.instance.Init(_level);

			HandleAsset();

			LoadPack(_packIndex);
			// Drops indices past the pack's end; with runAll and a pack of 40 levels, 0 to 39
			// remain.
			_levelIndices.RemoveAll(i => i >= _pack.Levels.Count);

			if(_levelIndices.Count > 0)
			{
				LoadLevel(_levelIndices[0]);
			}
		}

		void HandleAsset()
		{
			_levelIndices.Clear();

			if(_runAll)
			{
				_currentLevel = 0;

				for (int i = 0; i < 99; i++) 
				{
					_levelIndices.Add(i);
				}
			}
			else
			{
				ReadTextAsset();
			}
		}

		void ReadTextAsset()
		{
			// The pack index comes from the last three characters of the asset name, so a name
			// ending in "012" selects pack 12.
			_packIndex   = int.Parse(_toCorrect.name.Substring(_toCorrect.name.Length - 3, 3));

			MemoryStream streamFile = new MemoryStream(_toCorrect.bytes);

			using (StreamReader sr = new StreamReader(streamFile))
			{
				string line = null;

				int lineIndex = 0;
				while((line = sr.ReadLine()) != null)
				{
					// The first two lines are skipped, and each later line must hold one integer
					// level index.
					if(lineIndex > 1)
					{
						int value 		= int.Parse(line);
						_levelIndices.Add(value);	
					}

					lineIndex ++;
				}
			}
		}

		void LoadPack(int pack)
		{
			bool packNotDefault = false;
			_pack = MonoSingleton<Loader>.instance.GetActivePack(ref _packIndex, ref packNotDefault);
			// Keeps the pack only when the loader reports it as not the default one; otherwise
			// _pack is null.
			_pack = packNotDefault ? _pack : null;

			_level.SetPack(_pack);
		}

		void LoadLevel(int lvl)
		{
			MonoSingleton<GameEngine>.instance.ClearGame();
			_level.LoadLevel(lvl);
		}

		void Update() 
		{
			// Solves one level per frame while indices remain.
			if(_currentLevel < _levelIndices.Count)
			{
				_timeExec += TimeExecution.MeasureFunction(ResolveLevel);
			}
		}

		void ResolveLevel()
		{
			// The solver takes the copy by ref, so the loaded level data is left as it is.
			DLevel clone = _level.GetDataLevelCopy();
			List<DTouch> solution = MonoSingleton<SolutionFinder>.instance.ResolveLevel(ref clone);

			if(solution == null)
			{
				Debug.LogError("No solution found for level " + clone.LevelIndex + " in pack " + clone.PackIndex);
			}
			else
			{
				ChangeSolution(_levelIndices[_currentLevel], solution);
			}

			MonoSingleton<GameEngine>.instance.ClearGame();
			_currentLevel ++;

			if(_currentLevel >= _levelIndices.Count)
			{
				Debug.Log("Done in " + _timeExec + " seconds");
				MonoSingleton<Loader>.instance.SavePack(_pack);
			}
			else
			{
				_level.LoadLevel(_levelIndices[_currentLevel]);					
			}
		}

		void ChangeSolution(int levelIndex, List<DTouch> solution)
		{
			DLevel lvl = _pack.Levels[levelIndex];
			// Each step is copied into a new DTouch, so the pack holds its own entries rather than
			// the solver's objects.
			lvl.Solution.Clear();

			for (int i = 0; i < solution.Count; i++) 
			{
				lvl.Solution.Add(new DTouch(solution[i]));
			}
		}
	}
}
