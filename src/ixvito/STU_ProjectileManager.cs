/*
 * Owns the live projectiles of the shooter minigame and the score. The player calls
 * FireProjectile, which takes a projectile from a pool created on the first Init and sends it
 * straight up. ActualizeProjectiles then moves all projectiles, drops those past the top of the
 * window, and resolves hits against the enemy manager given to Init. Each kill adds a point, and
 * the score display is updated. Init must run before any firing, since it creates the pool and
 * sets the enemy manager.
 */
using System.Collections.Generic;
using UnityEngine;
using MyCollection;
using MemoryManagement;

using CustomAnim;
using CustomTools;
namespace ixvito
{
	public class STU_ProjectileManager : MonoBehaviour
	{
        [SerializeField]
        private UnityPoolEntry _projectileEntry;
        [SerializeField]
        private CustomCount _scoreText;

        /*Sound*/
        [SerializeField]
        private Vector2 _pitchRange;
        [SerializeField]
        private RefAudioClip    _explosionSound;


        public int score
        {
            get
            {
                return _score;
            }
        }
        private int _score;
        private List<STU_Projectile> _projectiles = new List<STU_Projectile>();
        private STU_EnnemyManager   _ennemies;

        private UnityPool _pool;

        public void Init(STU_EnnemyManager ennemies)
        {
            _score = 0;
            _scoreText.count = _score;

            _ennemies = ennemies;
            // The pool is registered with the shared pool table only once; later Inits reuse it.
            if (_pool == null)
            {
                _pool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_projectileEntry);
            }
            // Returns projectiles left from a previous round to the pool.
            Clear();
        }
        public void Clear()
        {
            for (int i = 0; i < _projectiles.Count; i++)
            {
                _projectiles[i].Release();
            }
            _projectiles.Clear();
        }
        public void ActualizeProjectiles(float dt)
        {
            for (int i = 0; i < _projectiles.Count; i++)
            {
                _projectiles[i].Actualize(dt);
            }
            for (int i = 0; i < _projectiles.Count; i++)
            {
                // A projectile is dropped once its y minus its render height is above the window
                // top, so it has fully left the view before release.
                if (_projectiles[i].transform.position.y - _projectiles[i].renderSize.y > MonoSingleton<GameBoard>.instance.gameWindow.max.y)
                {
                    _projectiles[i].Release();
                    _projectiles.RemoveAt(i);
                }
            }
            for (int i = 0; i < _projectiles.Count; i++)
            {
                for (int j = 0; j < _ennemies.ennemies.Count; j++)
                {

                    STU_Ennemy t_current = _ennemies.ennemies[j];
                    STU_Projectile t_currentProj = _projectiles[i];
                    // Each projectile damages at most one enemy per step: it is released on its
                    // first hit whether or not that enemy dies.
                    if (t_current.Collide(t_currentProj.transform.position, t_currentProj.radius))
                    {
                        // When TakeDamage(1) reports true, the enemy is destroyed, removed from
                        // the enemy list and scored.
                        if (t_current.TakeDamage(1))
                        {
                            t_current.Die();
                            t_current.Release();
                            _ennemies.ennemies.RemoveAt(j);
                            _score++;
                            PlayExplosionSound();
                        }
                        _projectiles[i].Release();
                        _projectiles.RemoveAt(i);
                        break;
                    }
                }
            }
            // Pushes the score to the display once per step, after all hits are resolved.
            _scoreText.count = _score;
        }
        private void PlayExplosionSound()
        {
            float t_pitch = UnityEngine.Random.Range(_pitchRange.x, _pitchRange.y);
            SoundEventManager.I.PlayLocked(_explosionSound);
        }
        public void FireProjectile(Vector3 pos, float timeAdjustement)
        {
            // Pooled objects are cast to STU_Projectile, so the pool entry must produce that type.
            var t_newProj = (STU_Projectile)_pool.GetFreeResource();
            t_newProj.transform.position = pos;
            t_newProj.Init(new Vector2(0, 1));
            // Advances the new projectile by the time since its shot was due, so several catch-up
            // shots fired in one frame are spread out rather than stacked.
            t_newProj.Actualize(timeAdjustement);
            _projectiles.Add(t_newProj);
        }
	}
}
