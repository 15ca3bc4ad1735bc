/*
 * Creates one pool per named particle spec on Start and hands out particle boxes by name. Boxes
 * that handle their own destruction are tracked, and every check period the ones whose system is
 * no longer alive are released and dropped.
 */
using System;
using System.Collections.Generic;
using CustomTools;
using MemoryManagement;
using UnityEngine;

namespace ixvito
{
    public class ParticleManager : MonoSingleton<ParticleManager>
    {
        [Serializable]
        private class ParticleSpecs
        {
            public string Name;
            public UnityPoolEntry Entry;
        }

        [SerializeField] float _checkTime = 0.5f;
        [SerializeField] List<ParticleSpecs> _particles = new List<ParticleSpecs>();

        /// <summary>
        /// Duplicate spec names make Add throw in Start, and GetFreeParticle throws for names that
        /// were never added.
        /// </summary>
        Dictionary<string, UnityPool> _poolByNames = new Dictionary<string, UnityPool>();
        List<ParticleBox> _activeParticles = new List<ParticleBox>();

        public void Start()
        {
            _currentTime = 0f;

            for (int i = 0; i < _particles.Count; ++i)
            {
                UnityPool up = UnityPoolTable.instance.AddPoolFromEntry(_particles[i].Entry);
                _poolByNames.Add(_particles[i].Name, up);
            }
        }

        /// <summary>
        /// Only boxes flagged handleDestruction are tracked; the others must be released by whoever
        /// took them.
        /// </summary>
        public ParticleBox GetFreeParticle(string name)
        {
            ParticleBox ps = (ParticleBox)_poolByNames[name].GetFreeResource();

            if (ps.handleDestruction)
            {
                _activeParticles.Add(ps);
            }

            return ps;
        }

        float _currentTime;

        void Update()
        {
            _currentTime += Time.deltaTime;

            bool check = false;

            // _checkTime must be positive or this loop never ends. Several elapsed periods still
            // give one check. Example: period 0.5 and 1.2 accumulated leave 0.2 and run a single
            // check.
            while (_currentTime > _checkTime)
            {
                _currentTime -= _checkTime;
                check = true;
            }

            if (check)
            {
                for (int i = 0; i < _activeParticles.Count; ++i)
                {
                    if (NeedToBeRemoved(_activeParticles[i]))
                    {
                        _activeParticles[i].Release();
                    }
                }

                // The same predicate removes exactly the boxes released above.
                _activeParticles.RemoveAll(NeedToBeRemoved);
            }
        }

        static bool NeedToBeRemoved(ParticleBox pbox)
        {
            return pbox.handleDestruction && !pbox.particleSystem.IsAlive();
        }
    }
}
