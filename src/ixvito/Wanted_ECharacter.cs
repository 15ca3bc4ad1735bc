/*
 * Four characters, numbered 0 to 3 in declaration order.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    // Config Wanted
    public enum Wanted_ECharacter
    {
        Red,
        Green,
        Yellow,
        Blue,
    }
}
