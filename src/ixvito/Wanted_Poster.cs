/*
 * Places and sizes the poster background from the game window, then holds the single character
 * shown on it. SetBackground must run before GetCharacterSize and SetCharacter, since both read
 * the background renderer's size, and SetCharacter also reads its position. SetCharacter takes
 * ownership of the given bubble and releases any previous one; Clear releases it.
 */
using UnityEngine;
using MyCollection;
using MemoryManagement;

using CustomAnim;
using CustomTools;

namespace ixvito
{
	public class Wanted_Poster : MonoBehaviour
	{
        [SerializeField]
        [Header("Background Infos")]
        [Range(0, 1)]
        private float _yPositionRatio;
        [SerializeField]
        [Range(0, 1)]
        private float _backgroundSizeRatio;
        [SerializeField]
        private float _backgroundDepth;
        [SerializeField]
        private MyRenderer _backgroundRenderer;
        [SerializeField]
        private Wanted_Shadow _shadow;

        [SerializeField]
        [Header("Character Infos")]
        private float _yOffsetFromBot;
        [SerializeField]
        private float _characterSizeRatio;
        [SerializeField]
        private Transform   _characterParent;

        private BubbleBlast _character;

        public float GetCharacterSize()
        {
            return _characterSizeRatio * _backgroundRenderer.Size.y;
        }
        public void SetBackground()
        {
            Rect t_gBounds = MonoSingleton<GameBoard>.instance.gameWindow;
            var t_center = (Vector3)t_gBounds.center;
            // With a window bottom of -5, a height of 10 and a ratio of 0.8, the poster center
            // sits at y = 3.
            t_center.y = (_yPositionRatio * t_gBounds.size.y) + t_gBounds.min.y;
            t_center.z = _backgroundDepth;

            _backgroundRenderer.transform.position = t_center;

            // The background is a square whose side is a fraction of the window height; the shadow
            // gets half that side as its radius.
            float t_size = t_gBounds.size.y * _backgroundSizeRatio;
            Vector2 t_size2 = t_size * Vector2.one;
            _backgroundRenderer.Size = t_size2;

            _shadow.Init(t_center, t_size2.y / 2);
        }
        public void SetCharacter(BubbleBlast character)
        {
            if (_character != null)
            {
                _character.Release();
            }
            _character = character;
            _character.transform.parent = _characterParent;

            // X is copied from the background's world position into a local position under
            // _characterParent.
            Vector3 t_newPosition = _backgroundRenderer.transform.position;
            // Local y is measured up from -H/2 by a fraction of H: a height of 4 and an offset of
            // 0.25 give 1 - 2 = -1.
            t_newPosition.y = (_yOffsetFromBot * _backgroundRenderer.Size.y) - (_backgroundRenderer.Size.y / 2);
            t_newPosition.z = -1f;
            _character.transform.localPosition = t_newPosition;
        }
        public void Clear()
        {
            if (_character != null)
            {
                _character.Release();
                _character = null;
            }
        }
	}
}
