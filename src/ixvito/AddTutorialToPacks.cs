/*
 * Builds copies of the world packs with tutorial levels inserted ahead of the first level that
 * uses each bubble type, and saves them on request. Start loads every pack and Init computes all
 * the new packs at once. Save then writes them back through Loader, so Save only sees what Init
 * produced.
 */
using UnityEngine;
using System.Collections.Generic;

using CustomTools;

namespace ixvito {
    public class AddTutorialToPacks : MonoBehaviour
    {
		[SerializeField] private List<TutorialPacks> _tutorialPacks = new List<TutorialPacks>();

		/// <summary>
		/// Holds the tutorials not yet placed. Init refills it from the inspector list, so each
		/// tutorial is inserted once across all packs, in pack order.
		/// </summary>
		private List<TutorialPacks> _left = new List<TutorialPacks>();
		private List<DPack> _newPacks = new List<DPack>();

		[System.Serializable]
		private class TutorialPacks
        {
			public EBubbleType BubbleToIntroduce;
			public TextAsset Pack;
        }

		void Start()
		{
			Loader.instance.LoadAllPacks();
			Init();
		}

		void Init()
        {
			_left.Clear();
			for (int i = 0; i < _tutorialPacks.Count; i++)
			{
				_left.Add(_tutorialPacks[i]);
			}

			var packs = Loader.instance.GetWorldPacksCopy();
			_newPacks.Clear();
			for (int i = 0; i < packs.Count; i++)
			{
				var pack = packs[i];
				var newPack = AddTutorialForThisPack(pack);
				_newPacks.Add(newPack);
			}
		}

		public void Save()
        {
			for (int i = 0; i < _newPacks.Count; i++)
			{
				Loader.instance.SavePack(_newPacks[i]);
			}
		}

		public DPack AddTutorialForThisPack(DPack pack)
        {
			var p = new DPack { Version = pack.Version, Name = pack.Name, PackIndex = pack.PackIndex };

			for(int i = 0; i < pack.Levels.Count; i++)
            {
				var level = pack.Levels[i];
				// Tutorial levels go in before the level that needs them. Example: if level 4 of
				// pack 0 is the first with a bubble of type X, X's tutorial levels land just
				// before it and no later pack gets them.
				var tutos = ToInsertBeforeThisLevel(level);
				for(int j = 0; j < tutos.Count; j++)
                {
					var tutoPack = Loader.instance.ManualLoadAsset(tutos[j].Pack, 1);
					Debug.Log("Add Tuto Pack[Count=" + tutoPack.Levels.Count + "] (" + tutoPack.Name + ") into pack[index=" + i + "] at level index " + p.Levels.Count);
					for(int k = 0; k < tutoPack.Levels.Count; k++)
                    {
						p.Levels.Add(tutoPack.Levels[k]);
                    }
                }
				p.Levels.Add(level);
			}

			return p;
        }

		private List<TutorialPacks> ToInsertBeforeThisLevel(DLevel level)
        {
			var tutorials = new List<TutorialPacks>();
			for(int j = 0; j < level.Bubbles.Count; j++)
            {
				var bb = level.Bubbles[j];
				var tutorial = FindTutorial(bb);
				if (tutorial != null)
					tutorials.Add(tutorial);
			}
			return tutorials;
        }

		private TutorialPacks FindTutorial(DBubble bb)
        {
			// A match is removed from _left, so a second bubble of the same type, in this level or
			// a later one, finds nothing.
			for(int i = 0; i < _left.Count; i++)
            {
				if(bb.Type == _left[i].BubbleToIntroduce)
                {
					var tutorial = _left[i];
					_left.RemoveAt(i);
					return tutorial;
				}
            }
			return null;
        }

		private void InsertTutorials(List<TutorialPacks> tutorials, int beforeIndex, DPack pack)
		{
		}
	}
}
