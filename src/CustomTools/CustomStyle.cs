/*
 * Named visual styles for custom UI elements, with Default as 0.
 */
using CustomTools;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CustomTools
{
    public enum CustomStyle { Default, White, Beige, Orange, Disable, Black, Red }
}
