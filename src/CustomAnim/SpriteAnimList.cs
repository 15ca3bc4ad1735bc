/*
 * Data assets for sprite playback: a total duration in seconds and an ordered list of sprites,
 * each with a relative time weight that SpriteAnim turns into its share of the duration.
 */
using UnityEngine;
using System.Collections.Generic;
using ixvito;

namespace CustomAnim
{
    [System.Serializable]
    public class SpriteAnimConfig : ScriptableObject
    {
        public Sprite Sprite;
        public float TimeRatio = 1;
    }

    public class SpriteAnimList : ScriptableObject
    {
        [SerializeField] float _duration;
        [SerializeField] List<SpriteAnimConfig> _spriteList = new List<SpriteAnimConfig>();

        public int count { get { return _spriteList.Count; } }
        public SpriteAnimConfig this[int i] { get { return _spriteList[i]; } }

        public float duration { get { return _duration; } }
    }
}
