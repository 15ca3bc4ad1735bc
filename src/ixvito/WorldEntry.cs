/*
 * Groups a world's mecanic list, generation specs and blast entry. LevelCreator.Init calls Init
 * once per setup; this base version leaves the configured list unchanged, while subclasses rebuild
 * the list using the random generator.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class WorldEntry : ScriptableObject
    {
        [SerializeField]
        protected MecanicList _mecanicsList;
        [SerializeField]
        protected WorldGenerationSpecs _specs;
        [SerializeField]
        protected MecanicEntry _blastEntry;

        public MecanicList mecanics => _mecanicsList;
        public WorldGenerationSpecs specs => _specs;
        public MecanicEntry blast => _blastEntry;

        public virtual void Init(RandomGenerator rand) { }


    }
}
