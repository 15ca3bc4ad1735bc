/*
 * Tracks the particles currently in use so that all of them can be sent back at once.
 */
using System.Collections.Generic;
using CustomTools;

namespace ixvito
{
    public class ParticleCleaner : MonoSingleton<ParticleCleaner>
    {
        List<ICleanableParticle> _particles = new List<ICleanableParticle>();

        public void Register(ICleanableParticle p)
        {
            _particles.Add(p);
        }

        public void Unregister(ICleanableParticle p)
        {
            _particles.Remove(p);
        }

        /// <summary>
        /// Iterates a copy because each Clean releases the particle, which unregisters it and
        /// removes it from the live list during the loop; the final Clear drops anything still
        /// listed.
        /// </summary>
        public void Clean()
        {
            List<ICleanableParticle> copy = new List<ICleanableParticle>(_particles);

            for (int i = 0; i < copy.Count; ++i)
            {
                copy[i].Clean();
            }

            _particles.Clear();
        }
    }
}
