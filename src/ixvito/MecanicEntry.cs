/*
 * Describes one bubble kind for generation: its type and state, an occurrence ratio drawn once per
 * level, a weighted life table and positioning rules that weight each cell. GetBubble combines one
 * life draw with one coord draw. The level generator calls RandomOccurence before reading
 * occurenceRatio or GetNormalizeRatio.
 */
using System;
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class MecanicEntry : ScriptableObject
    { 
        [SerializeField, Header("Type")]
        private EBubbleType _type;
        [SerializeField]
        private EBubbleStateType _state;
        
        [SerializeField, Header("Occurence")]
        private bool _atLeastOne;
        [SerializeField, MinMax(0f,1f)]
        private Vector2 _occurenceRatioRange;
        [SerializeField]
        private AnimationCurve _occurenceDistribution;
        /// <summary>
        /// Set by RandomOccurence and reused for every bubble of the current level.
        /// </summary>
        private float _occurenceRatio;

        [SerializeField, Header("Position")]
        private List<PositioningEntry> _positioningEntries = new List<PositioningEntry>();

        [SerializeField, Header("Life")]
        private List<float> _lifeRatios = new List<float>();

        public EBubbleType type => _type;
        public EBubbleStateType state => _state;
        public float occurenceRatio => _occurenceRatio;
        public bool atLeastOne => _atLeastOne;

        public void RandomOccurence(RandomGenerator rand)
        {
            _occurenceRatio = rand.NextDistributedFloat(_occurenceRatioRange.x, _occurenceRatioRange.y, _occurenceDistribution);
        }
        /// <summary>
        /// Gives this entry's share of the total. Dividing every mecanic's ratio by the same total
        /// makes the shares sum to 1.
        /// </summary>
        public float GetNormalizeRatio(float total)
        {
            return _occurenceRatio / total;
        }

        /// <summary>
        /// Weighted draw of life i + 1 from _lifeRatios. Example: ratios [1, 3] give a total of 4;
        /// a point below 1 yields life 1, otherwise life 2. An empty list returns 0.
        /// </summary>
        public int GetRandomLife(RandomGenerator rand)
        {
            float total = 0;
            for(int i = 0; i < _lifeRatios.Count; ++i)
            {
                total += _lifeRatios[i];
            }

            float point = (float)rand.NextDouble() * total;

            float current = 0f;
            for (int i = 0; i < _lifeRatios.Count; ++i)
            {
                current += _lifeRatios[i];
                if (point < current)
                {
                    return (i + 1);
                }
            }

            return _lifeRatios.Count;
        }

        /// <summary>
        /// With no positioning entries, rand.NextCase() is used unweighted; otherwise each cell is
        /// weighted by GetWeightFromCoord.
        /// </summary>
        public Vector2i GetCoord(DLevel level, RandomGenerator rand)
        {
            if(_positioningEntries.Count == 0)
            {
                return rand.NextCase();
            }
            return rand.NextCase(coord => GetWeightFromCoord(level, coord));
        }

        /// <summary>
        /// Any entry that returns 0 vetoes the cell; otherwise the weights are averaged. Example:
        /// 0.5 and 1 give 0.75.
        /// </summary>
        private float GetWeightFromCoord(DLevel level, Vector2i coord)
        {
            float average = 0f;
            for (int i = 0; i < _positioningEntries.Count; ++i)
            {
                float weight = _positioningEntries[i].GetWeightFromCoord(level, coord);
                if (weight == 0f)
                    return 0f;
                
                average += weight;
            }

            return average / _positioningEntries.Count;
        }

        public virtual DBubble GetBubble(DLevel dlevel, RandomGenerator rand)
        {
            int life = GetRandomLife(rand);
            Vector2i coord = GetCoord(dlevel, rand);

            return new DBubble(coord.x, coord.y, life, _type, _state);
        }
    }
}
