/*
 * Message severity for an info box; None is 0 and so is the default.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CustomTools
{
    public enum InfoBoxMessageType { None, Info, Warning, Error }
}
