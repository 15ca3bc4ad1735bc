/*
 * Shows the Mistery bubble shop entry in one of three states (not bought, bought but not equipped,
 * equipped) and points its single button at the matching action. Awake sets up the preview bubble
 * with the body texture and UI material 1. OnEnable refreshes the state and starts the bubble
 * animations, and OnDisable stops them. Refresh reads Shop and SkinConfig to pick the state, while
 * OnSelect writes through SkinSelector and then refreshes so the views match the new choice.
 */
using CustomTools;
using MyCollection;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
	public class MisteryPack : MonoBehaviour
	{
		[SerializeField] private AdvancedButton _button;
		[SerializeField] private GameObject     _buyView;
		[SerializeField] private GameObject     _unlockedView;
		[SerializeField] private GameObject     _selectedView;
		[SerializeField] private Text           _buttonText;
		[SerializeField] private Text           _removeAdsText;
		[SerializeField] private Text           _priceText;

		[SerializeField] private TranslatedString _equipText;
		[SerializeField] private TranslatedString _unequipText;
		[SerializeField] private TranslatedString _removeAdsTemplate;

		[SerializeField] private UiBubble  _bubble;
		[SerializeField] private Texture2D _body;

		private void Awake()
		{
			InitMisteryBubble(_bubble);
		}

		private void OnEnable()
		{
			Refresh();
			_bubble.StartAnims();
		}
		
		private void OnDisable()
		{
			_bubble.StopAnims();
		}

		public void InitMisteryBubble(UiBubble bubble)
		{
			bubble.CustomInit(_body, 1);
			bubble.SetMaterial(SkinLibrary.instance.GetUiMaterial(1), true);
		}
		
		public void Refresh()
		{
			// The unbought check comes first, so the equip and unequip states are only reached
			// once the bubble is unlocked.
			if (!Shop.instance.misteryBubbleUnlocked)
			{
				_removeAdsText.text = ("+" + _removeAdsTemplate.str).ToUpper();
				_buyView.SetActive(true);
				_unlockedView.SetActive(false);
				_selectedView.SetActive(false);
				

				// Listeners are cleared before each add so repeated Refresh calls leave one
				// handler, not a stack that fires several actions per click.
				_button.onClick.RemoveAllListeners();
				_button.onClick.AddListener(() => OnBuy());

				_priceText.text = Shop.instance.misteryBubblePriceText;
			}
			else if (SkinConfig.instance.IsFullRandom())
			{
				_buyView.SetActive(false);
				_unlockedView.SetActive(true);
				_selectedView.SetActive(true);

				_button.onClick.RemoveAllListeners();
				// When full random is already active, the button passes false, which makes it an
				// unequip action.
				_button.onClick.AddListener(() => OnSelect(false));
				_buttonText.text = _unequipText.str.ToUpper();
			}
			else
			{
				_buyView.SetActive(false);
				_unlockedView.SetActive(true);
				_selectedView.SetActive(false);

				_button.onClick.RemoveAllListeners();
				_button.onClick.AddListener(() => OnSelect(true));
				_buttonText.text = _equipText.str.ToUpper();
			}
		}

		public void OnBuy()
		{
			Shop.instance.BuyMisteryBubble();
		}

		public void OnSelect(bool value)
		{
			SkinSelector.instance.OnMisteryBubbleSelection(value);
			Refresh();
		}
	}
}
