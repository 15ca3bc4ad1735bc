/*
 * Provides board-relative sizes and depths for particles: a uniform scale for one board cell and a
 * depth measured from the main camera.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class ParticleScaler : MonoSingleton<ParticleScaler>
    {
        [SerializeField] float _coef = 0.1f;
        [SerializeField] int _depthFromCamera = 100;

        public float particleDepth
        {
            get { return Camera.main.transform.position.z + _depthFromCamera; }
        }

        /// <summary>
        /// Example: cell size 2 with coefficient 0.1 gives 0.2 on each axis.
        /// </summary>
        public Vector3 GetScaleForOneCase()
        {
            return GameBoard.instance.cellSize * _coef * Vector3.one;
        }
    }
}
