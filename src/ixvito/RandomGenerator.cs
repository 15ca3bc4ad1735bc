/*
 * Seeded random source: the same seed gives the same sequence, so a level or a chest set can be
 * rebuilt. It also keeps the free cells of a grid and draws distinct cells from them, optionally
 * weighted; a cell of weight 0 is never drawn unless every free cell weighs 0.
 */
using System;
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class RandomGenerator
    {
        private System.Random _random;
        private List<Vector2i> _availables = new List<Vector2i>();

        public int availables => _availables.Count;

        public RandomGenerator(int seed)
        {
            _random = new System.Random(seed);
        }

        public RandomGenerator(Vector2i size, int seed) : this(seed)
        {
            InitAvailables(size);
        }

        /// <summary>
        /// The same value for the same seed: a number below max, folded into [0, range).
        /// </summary>
        public static int GetConstantRandom(int seed, int range, int max)
        {
            return new System.Random(seed).Next(max) % range;
        }

        public int Next(int max)
        {
            return _random.Next(max);
        }

        public int Next(int min, int maxExclusive)
        {
            return _random.Next(min, maxExclusive);
        }

        public double NextDouble()
        {
            return _random.NextDouble();
        }

        public float NextFloat(float min, float max)
        {
            return min + (max - min) * (float)_random.NextDouble();
        }

        public bool NextBool()
        {
            return _random.Next(2) == 1;
        }

        /// <summary>
        /// The curve maps a uniform draw in [0, 1] to the position between min and max.
        /// </summary>
        public float NextDistributedFloat(float min, float max, AnimationCurve distribution)
        {
            return Mathf.Lerp(min, max, distribution.Evaluate((float)_random.NextDouble()));
        }

        public int NextDistributedInt(int min, int max, AnimationCurve distribution)
        {
            return Mathf.RoundToInt(NextDistributedFloat(min, max, distribution));
        }

        public void InitAvailables(Vector2i size)
        {
            _availables.Clear();
            for (int x = 0; x < size.x; ++x)
            {
                for (int y = 0; y < size.y; ++y)
                {
                    _availables.Add(new Vector2i(x, y));
                }
            }
        }

        public Vector2i NextCase()
        {
            return TakeCase(_random.Next(_availables.Count));
        }

        public Vector2i NextCase(Func<Vector2i, float> weight)
        {
            float[] weights = new float[_availables.Count];
            float total = 0f;
            for (int i = 0; i < weights.Length; ++i)
            {
                weights[i] = weight(_availables[i]);
                total += weights[i];
            }
            if (total <= 0f)
            {
                return NextCase();
            }

            float point = (float)_random.NextDouble() * total;
            int last = 0;
            for (int i = 0; i < weights.Length; ++i)
            {
                if (weights[i] <= 0f)
                {
                    continue;
                }
                last = i;
                point -= weights[i];
                if (point < 0f)
                {
                    break;
                }
            }
            return TakeCase(last);
        }

        private Vector2i TakeCase(int index)
        {
            Vector2i cell = _availables[index];
            _availables.RemoveAt(index);
            return cell;
        }
    }
}
