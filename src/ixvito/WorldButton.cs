/*
 * A round world-space button that is sized from the game window width and placed at a fraction of
 * the background size. Hit tests use a circle.
 */
using UnityEngine;
using CustomTools;
using UnityEngine.EventSystems;

namespace ixvito {
    public class WorldButton : MonoBehaviour {

        [SerializeField]
        [Range(-.5f, .5f)]
        private float _positionRatioX;

        [SerializeField]
        [Range(0f, 1f)]
        private float _positionRatioY;

        [SerializeField]
        private float _sizeRatio;

        [SerializeField]
        private MyRenderer _renderer;

        /// <summary>
        /// Example: a window width of 10 and a _sizeRatio of 0.2 give a size of 2×2. A background
        /// of (10, 30) with ratios (0.25, 0.5) places it at (2.5, 15).
        /// </summary>
        public void Init(Vector2 backgroundSize) {
            float screenSize = MonoSingleton<GameBoard>.instance.gameWindow.width * _sizeRatio;
            _renderer.Size = new Vector2(screenSize, screenSize);

            float x = backgroundSize.x * _positionRatioX;
            float y = backgroundSize.y * _positionRatioY;

            transform.localPosition = new Vector3(x, y, transform.localPosition.z);

        }

        public bool Contains(Vector2 point) {
            float distance = Vector2.Distance(point, transform.position);
            // The radius is half the renderer's width, and a point on the edge does not count.
            return distance < _renderer.Size.x / 2f;
        }

        public void OnSelection() {

        }
    }

}
