/*
 * Declares an empty singleton component with nothing beyond what MonoSingleton gives it.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class SoundPlayer : MonoSingleton<SoundPlayer>
    {
    }
}
