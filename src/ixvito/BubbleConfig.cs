/*
 * Serializable look of one bubble: tint color, scale from 0 to 1, and texture.
 */
using System;
using UnityEngine;

namespace ixvito
{
    [Serializable]
    public class BubbleConfig
    {
        public Color Color;

        [Range(0f, 1f)]
        public float Scale = 1f;

        public Texture2D Texture;
    }
}
