/*
 * One mode option on the home lever. Selecting it animates the lever toward this option's pivot.
 * Only when that finishes are all options cleared through the panel and this one restyled as
 * enabled.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
	public class TargetLever : MonoBehaviour
	{
        [SerializeField]
        EGameMode _mode = EGameMode.Challenge;

		[SerializeField]
		HomeLever _lever = null;

		[SerializeField]
		HomePanel _panel = null;

		[SerializeField]
		RectTransform _pivot = null;

        [SerializeField]
        CustomText _text = null;

        [SerializeField]
        CustomStyle _enableStyle = CustomStyle.Default;

        [SerializeField]
        CustomStyle _disableStyle = CustomStyle.Default;

		public Vector2 pivot
		{
			get { return _pivot.position; }
		}
		public void OnSelection()
		{
			_lever.Target(_pivot.position, Selected);
		}
		void Selected()
		{
			// DeselectAll also gives this option the disabled style, so the enable style must be
			// set after it.
			_panel.DeselectAll();
			_text.style = _enableStyle;
		}
		public void InitAsSelected()
		{
			_text.style = _enableStyle;
		}
		public void Deselected()
		{
			_text.style = _disableStyle;
		}
	} 
}
