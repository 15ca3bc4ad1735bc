/*
 * Lets one mecanic stand for several. Each bubble comes from one inner entry picked at random, and
 * that entry's life weights, positioning rules, type and state are used together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ixvito
{
    public class GroupOfMecanicEntry : MecanicEntry
    {
        [SerializeField, Header("TYPES, POSITION and LIFE params above are DEPRECATED")]
        private List<MecanicEntry> _group = new List<MecanicEntry>();


        private int GetRandomLife(RandomGenerator rand, int index)
        {
            return _group[index].GetRandomLife(rand);
        }

        private CustomTools.Vector2i GetCoord(DLevel level, RandomGenerator rand, int index)
        {
            return _group[index].GetCoord(level, rand);
        }

        /// <summary>
        /// One index drives life, coord, type and state, so a bubble never mixes the settings of
        /// two inner entries. The number of bubbles still comes from this entry's own inherited
        /// occurrence range.
        /// </summary>
        public override DBubble GetBubble(DLevel dlevel, RandomGenerator rand)
        {
            int index = rand.Next(_group.Count);
            int life = GetRandomLife(rand, index);
            CustomTools.Vector2i coord = GetCoord(dlevel, rand, index);

            return new DBubble(coord.x, coord.y, life, _group[index].type, _group[index].state);
        }
    }
}
