/*
 * Supplies z depths for board elements. Each cell gets a base depth from its row and column, and
 * its state depth sits one step past that. Shadows use a fixed depth, and tokens use that same
 * depth plus a per-type offset.
 */
using CustomTools;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ixvito
{
    public class DepthManager : MonoSingleton<DepthManager>
    {
        [SerializeField, Header("Bubble")]
        private float _depthShadow;

        [SerializeField]
        private float _depthState;

        [Serializable]
        private class TokenDepth
        {
            public ETokenType Type;
            public float OffsetDepth;
        }

        [SerializeField, Header("Tokens")]
        private List<TokenDepth> _tokenDepth;

        [SerializeField, Header("Back to Camera")]
        private int _depthWallOffset = 150;

        public float GetShadowDepth(Vector2i coord)
        {
            return _depthShadow;
        }

        public float GetWallDepth()
        {
            return Camera.main.transform.position.z + _depthWallOffset;
        }

        public float GetTokenDepth(ETokenType type)
        {
            float offset = 0F;

            // The first matching entry wins; a type with no entry gets no offset.
            for (int i = 0; i < _tokenDepth.Count; ++i)
                if (_tokenDepth[i].Type == type)
                {
                    offset = _tokenDepth[i].OffsetDepth;
                    break;
                }

            return _depthShadow + offset;
        }

        public float GetBaseDepth(Vector2i coord)
        {
            float columnOffset = GameBoard.instance.columns * _depthState;
            // A cell in row y gets (rows - y - 1) whole rows of columns * _depthState, plus
            // _depthState times (column + 1). With 5 rows, 4 columns and _depthState 1, cell (2,1)
            // gives 4 * 3 + 3 = 15.
            return columnOffset * (GameBoard.instance.rows - (coord.y + 1)) + _depthState * (coord.x + 1);
        }

        public Vector2 GetDepthMove()
        {
            float columnOffset = GameBoard.instance.columns * _depthState;
            // Negated steps of one column and one row, in the same units GetBaseDepth uses.
            return -new Vector2(_depthState, columnOffset);
        }

        public float GetStateDepth(Vector2i coord)
        {
            return GetBaseDepth(coord) + _depthState;
        }
    }
}
