/*
 * Exposes level and pack change callbacks, a transform, and a method returning DLevel data.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public interface ILevelListener
    {
        IPublicCallList<DLevel> onLevel { get; }
        IPublicCallList<DPack> onPack { get; }

        Transform transform { get; }

        DLevel GetDataLevelCopy();
    }
}
