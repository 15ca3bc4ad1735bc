/*
 * Builds the world's mecanic list for one generation run. The forced entry always comes first,
 * then a random number of lists each add one random entry. A picked list is removed from the
 * candidates so no list adds twice, and the added entries keep their draw order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ixvito
{
    public class OrderedWorld : WorldEntry
    {
        [SerializeField, Header("Categories")]
        private MecanicEntry _forced;
        [SerializeField]
        private List<MecanicList> _canBeAdded;

        public override void Init(RandomGenerator rand)
        {
            _mecanicsList.Clear();
            List<MecanicList> availableList = new List<MecanicList>();
            for (int i = 0; i < _canBeAdded.Count; ++i)
            {
                availableList.Add(_canBeAdded[i]);
            }

            int selectedMecanicCount = rand.Next(0, 1 + availableList.Count);
            _mecanicsList.Add(_forced);
            for (int i = 0; i < selectedMecanicCount; ++i)
            {
                int listIndex = rand.Next(availableList.Count);
                int mecanicIndex = rand.Next(availableList[listIndex].Count);

                _mecanicsList.Add(availableList[listIndex][mecanicIndex]);
                availableList.RemoveAt(listIndex);
            }
        }
    }
}
