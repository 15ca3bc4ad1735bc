/*
 * Stores two inspector-set flags, _activeLeft and _activeRight, on this component.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ixvito {
	public class ClickHelper : MonoBehaviour {
        [SerializeField] private bool _activeLeft;
        [SerializeField] private bool _activeRight;
	}
}
