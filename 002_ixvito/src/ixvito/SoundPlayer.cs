using UnityEngine;
using CustomTools;
using MUFC;

namespace ixvito
{
    public class SoundPlayer : MonoSingleton<SoundPlayer>
    {
    }
}
