/*
 * Decides for each level whether the hint guide runs. On tutorial levels HandleTutorial hides the
 * hint in GameInfo and starts Hint on the level's stored solution. Discover levels instead show a
 * mechanic explanation toast and play normally.
 */
namespace ixvito
{
	using System.Collections.Generic;
	using CustomTools;
	using UnityEngine;

	public class Tutorial : MonoSingleton<Tutorial> 
	{
		[SerializeField]
		List<TutorialLevels>	_classicTutorialLevels = new List<TutorialLevels>();

		[SerializeField]
		List<DiscoverLevel>			_discoverLevels 		= new List<DiscoverLevel>();

		/////////////////////////////////////////////

		public void HandleTutorial(DLevel level)
		{
			SetTutorial(IsTutorial(level), level.Solution);
		}

		void SetTutorial(bool active, List<DTouch> solution)
		{
			MonoSingleton<GameInfo>.instance.SetHintVisible(! active);

			if(active)
			{
				MonoSingleton<Hint>.instance.Init(solution);
			}
		}

		bool IsTutorial(DLevel level)
		{
			for (int i = 0; i < _classicTutorialLevels.Count; i++) 
			{
				// Example: PackIndex 0 with LevelCount 5 makes levels 0 to 4 of pack 0 tutorials.
				if(level.PackIndex 	== _classicTutorialLevels[i].PackIndex 
				&& level.LevelIndex <  _classicTutorialLevels[i].LevelCount)
				{
					return true;
				}
			}

			// Checked only after the tutorial ranges, so a level in both shows no toast; the toast
			// is shown as a side effect of this check.
			for (int i = 0; i < _discoverLevels.Count; i++) 
			{
				if(level.PackIndex == _discoverLevels[i].PackIndex 
				&& level.LevelIndex == _discoverLevels[i].LevelIndex)
				{
					MonoSingleton<ToastManager>.instance.DisplayMecanicExplanation(_discoverLevels[i].Text.str, _discoverLevels[i].BubbleType);
					return false;
				}
			}

			return false;
		}

		#region subClass
		[System.Serializable]
		class TutorialLevels
		{
			public int	PackIndex;
			public int	LevelCount	= 5;
		}

		[System.Serializable]
		class DiscoverLevel
		{
			public int			PackIndex;
			public int			LevelIndex	= 5;
			public TranslatedString Text;
			public EBubbleType	BubbleType;
		}
		#endregion
	}
}
