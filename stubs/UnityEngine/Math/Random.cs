// Stand-in for the Unity engine (UnityEngine): Random, a xorshift128 generator that gives the same
// sequence for the same InitState seed.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint _x;
        private static uint _y;
        private static uint _z;
        private static uint _w;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            _x = (uint)seed;
            _y = _x * 1812433253u + 1u;
            _z = _y * 1812433253u + 1u;
            _w = _z * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            _w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
            return _w;
        }

        public static float value
        {
            get { return (Next() & 0x7FFFFF) / 8388607f; }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return min + (int)(Next() % (uint)(max - min));
            }
            if (min > max)
            {
                return min - (int)(Next() % (uint)(min - max));
            }
            return min;
        }
    }
}
