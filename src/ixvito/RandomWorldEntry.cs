/*
 * Builds the world's mecanic list. It draws how many mecanics to use from weighted counts, then
 * picks that many distinct entries from the library. The picks are sorted by library index, so the
 * library's order still sets the placement order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ixvito
{
    public class RandomWorldEntry : WorldEntry
    {
        [SerializeField, Header("Random Params")]
        private int _startMecanicCount;
        [SerializeField]
        private List<float> _ratioMecanicCount;


        [SerializeField]
        private MecanicList _mecanicsLibrary;

        public override void Init(RandomGenerator rand)
        {
            _mecanicsList.Clear();
            int mecanicCount = GetMecanicCount(rand);

            List<int> reminders = new List<int>();
            for(int i = 0; i < _mecanicsLibrary.Count; ++i)
            {
                reminders.Add(i);
            }

            List<int> chosen = new List<int>();
            // Stops when the library runs out, so a count above the library size yields every
            // entry.
            while (reminders.Count > 0 && mecanicCount > chosen.Count)
            {
                int keepIndex = rand.Next(reminders.Count);
                chosen.Add(reminders[keepIndex]);
                reminders.RemoveAt(keepIndex);
            }

            chosen.Sort((x, y) => x.CompareTo(y));
            for(int i = 0; i < chosen.Count; ++i)
            {
                _mecanicsList.Add(_mecanicsLibrary[chosen[i]]);
            }
        }

        /// <summary>
        /// Weighted draw where index i means _startMecanicCount + i mecanics. Example: ratios [1,
        /// 2, 1] with start 1 give a total of 4. A point of 2.5 passes cumulative 1 and falls under
        /// 3, so the count is 2.
        /// </summary>
        private int GetMecanicCount(RandomGenerator rand)
        {
            float total = 0;
            for (int i = 0; i < _ratioMecanicCount.Count; ++i)
            {
                total += _ratioMecanicCount[i];
            }

            float point = (float)rand.NextDouble() * total; //A random point into the cumulated ratios

            float current = 0f;
            for (int i = 0; i < _ratioMecanicCount.Count; ++i)
            {
                current += _ratioMecanicCount[i];
                if (point < current)
                {
                    return (i + _startMecanicCount);
                }
            }

            return (_ratioMecanicCount.Count - 1 + _startMecanicCount);
        }
    }
}
