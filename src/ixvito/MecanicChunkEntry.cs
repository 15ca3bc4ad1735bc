/*
 * Plain data. The asset records the pack and level where a mechanic first appears, its tutorial
 * text and its main and extra bubble types. PackerChunk groups a main type with two extra-type
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ixvito {
    public class MecanicChunkEntry : ScriptableObject {
        public int AppearencePackIndex;
        public int AppearenceLevelIndex;
        public TextAsset Tutorial;

        public EBubbleType MainType;
        public List<EBubbleType> Additionals = new List<EBubbleType>();
        
        public List<EBubbleType> OtherAdditionals = new List<EBubbleType>();
    }
    
    public class PackerChunk {
        public EBubbleType MainType;
        public List<EBubbleType> additionals_0 = new List<EBubbleType>();
        public List<EBubbleType> additionals_1 = new List<EBubbleType>();
    }
}
