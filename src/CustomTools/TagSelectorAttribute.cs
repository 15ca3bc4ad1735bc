/*
 * Marker property attribute for a tag field. UseDefaultTagFieldDrawer starts as false.
 */
using UnityEngine;
namespace CustomTools {
    public class TagSelectorAttribute : PropertyAttribute {
        public bool UseDefaultTagFieldDrawer = false;
    }
}
