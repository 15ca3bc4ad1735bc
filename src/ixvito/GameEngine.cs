using UnityEngine;
using CustomTools;

namespace ixvito
{
	/// <summary>
	/// This is the class managing game flow.
	/// You need to Init it with current GameLevel.
	/// Each frame you need to call Actualize.
	/// It checks for collision between tokens and bubbles.
	/// </summary>
    public class GameEngine : CustomTools.MonoSingleton<GameEngine>
    {	
		private GameLevel _level;

        public void Init(GameLevel level)
		{
			_level = level;
			ClearGame();
            TokenArray.instance.Init();
		}

        public void ClearGame()
        {
            TokenArray.instance.Clear();
            InGameBubbleSpawner.instance.Clear();
            TokenArray.instance.ActivateTokens();
        }


        public void Actualize()
        {
			TokenArray.instance.Actualize(_level.state);

			TokenArray.instance.ActualizeStates();

			_level.ReleaseDestroyedBubbles();

            InGameBubbleSpawner.instance.Actualize();
        }
    }
}
