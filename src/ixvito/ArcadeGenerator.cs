/*
 * Builds arcade levels on demand. Each call reseeds a random generator from the clock, asks
 * LevelGenerator for a level of the requested size from the configured world, and stamps it with
 * pack 1 and the given level index. Levels whose index is below _untilLevel are then rebalanced.
 * Rebalancing first raises the number of life-1 bubbles to _minRedBubble. It then turns life-4
 * bubbles into life 1 or 2 until they no longer outnumber the life-1 bubbles.
 */
using System;
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
  public class ArcadeGenerator : MonoSingleton<ArcadeGenerator>
  {
#pragma warning disable 649
    [SerializeField]
    [Header ("Balance")]
    int _minRedBubble;
    [SerializeField]
    [Range (0f, 1f)]
    float _morphInGreenRate = 0.5f;
    [SerializeField]
    int _untilLevel = 10;

    [SerializeField]
    [Header ("World")]
    WorldEntry _world;
#pragma warning restore 649

    RandomGenerator _rand;

    public DLevel GenerateLevel (int width, int height, int levelIndex)
    {
      ResetRandom ();

      DLevel res = LevelGenerator.GetLevel (new Vector2i (width, height), _world, _rand);
      res.PackIndex = 1;
      res.LevelIndex = levelIndex;

      // Only levels with an index strictly below _untilLevel are rebalanced. With the default of
      // 10, that means indices 0 to 9.
      if (levelIndex < _untilLevel)
        return BalanceLevel (res);

      return res;
    }

    void ResetRandom ()
    {
      // The seed comes from the hash of the current DateTime, so calls that see the same DateTime
      // value produce the same level.
      int seed = DateTime.Now.GetHashCode();
      
      _rand = new RandomGenerator (new Vector2i (0, 0), seed);
    }

    DLevel BalanceLevel (DLevel level)
    {
      int nbRedCB = 0;
      int nbGreenCB = 0;
      List<int> indices = new List<int> (level.Bubbles.Count);
      for (int i = 0; i < level.Bubbles.Count; i++)
        indices.Add (i);
      // Both rebalancing passes walk this shuffled order, so the bubbles they change are spread at
      // random instead of taken from the front of the bubble list.
      ShuffleHelper.Shuffle (indices);
      for (int index = 0; index < indices.Count; index++) {
        int i = indices [index];
        if (level.Bubbles [i].Life == 1)
          nbRedCB++;
        else if (level.Bubbles [i].Life == 4)
          nbGreenCB++;
      }

      // Example: with _minRedBubble 3 and counts of 1 life-1 and 2 life-4 bubbles, shuffled
      // bubbles are set to life 1 until there are 3. Each life-4 bubble overwritten this way also
      // lowers the life-4 count.
      if (nbRedCB < _minRedBubble) {
        for (int index = 0; index < indices.Count; index++) {
          int i = indices [index];
          if (nbRedCB >= _minRedBubble)
            break;
          if (level.Bubbles [i].Life == 1)
            continue;
          if (level.Bubbles [i].Life == 4)
            nbGreenCB--;
          level.Bubbles [i].Life = 1;
          nbRedCB++;
        }
      }

      for (int index = 0; index < indices.Count; index++) {
        int i = indices [index];
        // Conversion stops as soon as life-4 bubbles no longer outnumber life-1 bubbles.
        if (nbGreenCB <= nbRedCB)
          break;
        if (level.Bubbles [i].Life != 4)
          continue;
        // This draw uses UnityEngine.Random, not _rand, so its outcome is not fixed by the seed. A
        // life-4 bubble becomes life 1 with probability _morphInGreenRate and life 2 otherwise.
        level.Bubbles [i].Life = UnityEngine.Random.value < _morphInGreenRate ? 1 : 2;
        nbGreenCB--;
      }

      return level;
    }
  }
}
