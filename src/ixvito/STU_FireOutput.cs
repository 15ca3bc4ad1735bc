/*
 * Places the object inside a box of the given size, relative to the parent's centre, using
 * fractions measured from the box's bottom-left corner; ratios of 0.5 and 1 on a 2 by 4 box put it
 * at (0, 2).
 */
using UnityEngine;

namespace ixvito
{
    public class STU_FireOutput : MonoBehaviour
    {
        #region Editor

        [Range(0,1)][SerializeField] private float _positionRatioX;
        [Range(0,1)][SerializeField] private float _positionRatioY;

        #endregion

        #region API

        public void Init(Vector2 size)
        {
            Vector3 pos = Vector3.zero;
            pos.x = -size.x / 2 + _positionRatioX * size.x;
            pos.y = -size.y / 2 + _positionRatioY * size.y;

            transform.localPosition = pos;
        }

        #endregion
    }
}
