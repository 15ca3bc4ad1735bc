/*
 * Keeps a RectTransform anchored at a scrollbar's value, so a handle follows the bar along one
 * axis. It refreshes once on enable, then on every value change until it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
namespace CustomTools {
    public class PointHandle : MonoBehaviour {

        [SerializeField]
        Scrollbar _scroll;
        [SerializeField]
        RectTransform _rectTransform;

        [SerializeField]
        bool _isVertical =true;
	    void OnEnable () {
            Refresh(_scroll.value);

            // RemoveAllListeners drops every runtime listener on this scrollbar's event, not only
            // this component's, so repeated enables never stack refreshes.
            _scroll.onValueChanged.RemoveAllListeners();
            _scroll.onValueChanged.AddListener(delegate(float f) {
                Refresh(f);
            });
	    }

        void OnDisable() {
            _scroll.onValueChanged.RemoveAllListeners();
        }
	
        private void Refresh(float value) {

            if(_isVertical) {
                // anchorMin and anchorMax are set equal, so the handle keeps its own size.
                // Example: a value of 0.25 places it a quarter of the way up, centred
                // horizontally.
                _rectTransform.anchorMin = new Vector2(0.5f,value);
                _rectTransform.anchorMax = new Vector2(0.5f, value);
            }
            else {
                _rectTransform.anchorMin = new Vector2(value, 0.5f);
                _rectTransform.anchorMax = new Vector2(value, 0.5f);
            }
        }
	}
}
