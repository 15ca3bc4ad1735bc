/*
 * Sizes and places left and right border strips beside the game window, and scrolls them each
 * frame at a speed taken from the spike spawner. The reported collider width always stays at the
 * minimum width.
 */
using UnityEngine;
using CustomTools;

#pragma warning disable 0649
namespace ixvito
{
    public class Jumper_Borders : MonoBehaviour
    {
        #region Editor
        [SerializeField] private float _widthRatio;
        [SerializeField] private float _aspectRatio;
        [SerializeField] private MyRenderer _left;
        [SerializeField] private MyRenderer _right;
        [SerializeField] private Jumper_SpikeSpawner _spikeSpawner;
        #endregion
        private float _colliderWidth;

        #region Getters/Setters
        public float colliderWidth {
            get { return _colliderWidth; }
        }
        #endregion

        public void Init() {
            _left.gameObject.SetActive(true);
            _right.gameObject.SetActive(true);
            float minWidth = _widthRatio * MonoSingleton<GameBoard>.instance.cellSize;
            float height = MonoSingleton<GameBoard>.instance.gameWindow.height;
            float minHeight = minWidth / _aspectRatio;
            // A window shorter than the minimum height keeps the minimum size, so the borders
            // extend past it.
            if (height < minHeight) {
                // just render the window.
                Resize(minWidth, minWidth, minHeight);
            }
            else {
                float ratio = height / minHeight;
                // compute width.
                float width = minWidth * ratio;
                Resize(minWidth, width, height);
            }
            _colliderWidth = minWidth;
        }
        public void Clear() {
            _left.gameObject.SetActive(false);
            _right.gameObject.SetActive(false);
        }
        /// <summary>
        /// Resizes borders with height and max width.
        /// </summary>
        private void Resize(float minWidth, float width, float height) {
            float offset = width - minWidth;
            Vector2 borderSize = new Vector2(width, height);
            _left.Size = borderSize;
            _right.Size = borderSize;
            // compute minx
            float left = MonoSingleton<GameBoard>.instance.gameWindow.xMin - offset;
            float right = MonoSingleton<GameBoard>.instance.gameWindow.xMax + offset;
            float posY = MonoSingleton<GameBoard>.instance.gameWindow.center.y;
            _left.transform.position = new Vector3(left, posY, _left.transform.position.z);
            _right.transform.position = new Vector3(right, posY, _right.transform.position.z);
        }
        public void Actualize(float dt) {
            Vector2 scrollShift = Vector2.zero;
            // Shift per second is scroll speed over border height; e.g. speed 2 and height 10 give
            // 0.2, so a 0.02 s frame passes -0.004.
            float step = _spikeSpawner.scrollingSpeed/_left.Size.y;
            scrollShift.y = dt * -step;
            _left.Scroll(scrollShift, true);
            _right.Scroll(scrollShift, true);
        }
    }
}
