/*
 * Sizes and places the finish zone at the bottom of the game window. The line spans the window
 * width, and the base is a fraction of the window height, with its width taken from the image
 * ratio. The object is then moved so the base rests on the window's bottom edge, and that y
 * becomes the threshold enemies must not cross. Init needs GameBoard's window to be set up
 * already.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class STU_EndZone : MonoBehaviour
    {
        #region Editor

        [SerializeField] private MyRenderer _baseRenderer;
        [SerializeField] [Range(0,1)] private float _baseSizeRatio;
        [SerializeField] private float _baseImageRatio;


        [SerializeField] private MyRenderer _lineRenderer;
        [SerializeField] [Range(0,1)]private float _lineSizeRatio;

        #endregion

        #region Getters / Setters

        /// <summary>
        /// Finish threshold read by the enemy manager; it is only meaningful after InitPos has run.
        /// </summary>
        public float yEnd { get { return transform.position.y; } }

        #endregion

        #region API

        public void Init()
        {
            InitLine();
            InitBase();
            InitPos();
        }

        void InitLine()
        {
            Vector2 lineSize = new Vector2();
            lineSize.x = GameBoard.instance.gameWindowSize.x;
            lineSize.y = _lineSizeRatio * GameBoard.instance.gameWindowSize.y;

            _lineRenderer.Size = lineSize;
        }

        /// <summary>
        /// Height comes from the window height and width from the image ratio; a window height of
        /// 10, a ratio of 0.2 and an image ratio of 1.5 give a base of 3 by 2.
        /// </summary>
        void InitBase()
        {
            float y = GameBoard.instance.gameWindow.size.y;
            float height = y * _baseSizeRatio;
            float width = height * _baseImageRatio;

            _baseRenderer.Size = new Vector2(width, height);
        }

        /// <summary>
        /// Centres the zone horizontally and raises it half the base height; with a base 2 tall and
        /// the window bottom at -5, the zone sits at y -4.
        /// </summary>
        void InitPos()
        {
            Vector3 pos = transform.position;
            pos.x = GameBoard.instance.gameWindow.center.x;
            pos.y = GameBoard.instance.gameWindow.min.y + _baseRenderer.Size.y / 2;

            transform.position = pos;
        }

        #endregion
    }
}
