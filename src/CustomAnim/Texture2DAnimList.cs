/*
 * Asset data for texture playback: a total duration in seconds and an ordered list of textures,
 * each weighted by a time ratio that Texture2DAnim normalises into its share.
 */
using UnityEngine;
using System.Collections.Generic;
using ixvito;

namespace CustomAnim
{
    [System.Serializable]
    public class Texture2DAnimConfig : ScriptableObject
    {
        public Texture2D Texture;
        /// <summary>
        /// Default 1; equal ratios split the duration evenly.
        /// </summary>
        public float TimeRatio = 1;
    }

    public class Texture2DAnimList : ScriptableObject
    {
        [SerializeField] float _duration;
        [SerializeField] List<Texture2DAnimConfig> _textureList = new List<Texture2DAnimConfig>();

        public int count { get { return _textureList.Count; } }
        public Texture2DAnimConfig this[int i] { get { return _textureList[i]; } }

        public float duration { get { return _duration; } }
    }
}
