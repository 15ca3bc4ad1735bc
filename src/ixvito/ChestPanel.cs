/*
 * Reveals a queue of discovery rewards one chest at a time, with every stage moved on by taps on
 * the single _filter button. Next takes the head of the list, and InitWith grants its reward,
 * fills the texts and fades in the closed chest. A tap calls Open, whose finished fade calls
 * DisplayGift, whose finished gift fade calls PrepareNext; the next tap calls Next again. A tap
 * while a fade runs goes to the matching Pass method instead, and an empty list hides the panel
 * and calls DiscoveryManager.EndCollect.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomAnim;
using CustomTools;
using UnityEngine.UI;

namespace ixvito {
	public class ChestPanel : MonoBehaviour
	{
		[Header("Anim Config")]
		[SerializeField] private AnimConfig _closeChestAppearConfig;
		[SerializeField] private AnimConfig _closeChestHideConfig;
		[SerializeField] private AnimConfig _openChestAppearConfig;
		[SerializeField] private AnimConfig _openChestHideConfig;
		[SerializeField] private AnimConfig _giftAppearConfig;
		[SerializeField] private AnimConfig _haloAppearConfig;
		[Header("Linking")]
		[SerializeField] private Pan _chestPan;
		[SerializeField] private FadeAnim _openChest;
		[SerializeField] private FadeAnim _closeChest;
		[SerializeField] private Image _giftImage;
		[SerializeField] private FadeAnim _gift;
		[SerializeField] private FadeAnim _halo;
		[SerializeField] private FadeAnim _leftTextFade;
		[SerializeField] private Text _leftText;
		[SerializeField] private FadeAnim _nameTextFade;
		[SerializeField] private Text _nameText;
		[SerializeField] private AdvancedButton _filter;
		[SerializeField] private WalletCoinsText _walletCoins;
		[SerializeField] private WalletCrystalText _walletCrystals;
		[SerializeField] private UiBubble _bubble;
		[SerializeField] private Text _valueCount;
		[SerializeField] private FadeAnim _value;
		[SerializeField] private Outline _valueOutline;
		[SerializeField] private Image _valueImage;
		[SerializeField] private Sprite _coinSprite;
		[SerializeField] private Sprite _crystalSprite;
		[SerializeField] private Color _coinColor;
		[SerializeField] private Color _crystalColor;
		[Header("Sounds")]
		[SerializeField] private RefAudioClip _openBoxSound;
		[SerializeField] private RefAudioClip _alleluiaSound;
		[Header("Tranlastions")]
		[SerializeField] private TranslatedString _leftString;

		private List<DiscoveryObject> _objects = new List<DiscoveryObject>();
		private DiscoveryObject _currentObject;

		/// <summary>
		/// Keeps the caller's list itself, not a copy, so Next empties that same list as chests are
		/// shown.
		/// </summary>
		public void Init (List<DiscoveryObject> objects) {
			_objects = objects;
			Next();
		}

		/// <summary>
		/// Grants the reward as soon as the chest is set up, before any reveal: a skin has Unlock
		/// called with 1 through 4 and is previewed in the bubble, while other objects pay their
		/// coin and crystal amounts into the wallet.
		/// </summary>
		private void InitWith (DiscoveryObject obj) {
			MonoSingleton<DiscoveryManager>.instance.opennedChest++;
			_currentObject = obj;
			if (obj.IsSkin) {
				_bubble.gameObject.SetActive(true);
				_giftImage.gameObject.SetActive(false);
				_bubble.Init(EBubbleType.Blast, obj.Skin, 1);
				_bubble.SetMaterial(MonoSingleton<SkinLibrary>.instance.GetUiMaterial(1), false);
				_bubble.StartAnims();
				MonoSingleton<SkinProgression>.instance.Unlock(obj.Skin,1);
				MonoSingleton<SkinProgression>.instance.Unlock(obj.Skin,2);
				MonoSingleton<SkinProgression>.instance.Unlock(obj.Skin,3);
				MonoSingleton<SkinProgression>.instance.Unlock(obj.Skin,4);
			} else {
				_bubble.gameObject.SetActive(false);
				_giftImage.gameObject.SetActive(true);
				_giftImage.sprite = _currentObject.Sprite;

				Material gmat = obj.GetRandomMaterial();
				// With no materials the image keeps whatever material the previous object left on
				// it.
				if(gmat != null)
					_giftImage.material = gmat;
					
				MonoSingleton<Wallet>.instance.EarnCoins(obj.CoinsPrice, false);
				MonoSingleton<Wallet>.instance.EarnCrystals(obj.CrystalPrice, false);
			}

			_nameText.text = obj.Name.str.ToUpper();

			// The current object is still at index 0 here because Next removes it only after this
			// call, so subtracting one gives the chests still waiting; with three queued, the
			// first shows 2 and the last hides the text.
			int count = _objects.Count - 1;
			if (count == 0) {
				_leftText.gameObject.SetActive(false);
			} else {
				_leftText.gameObject.SetActive(true);
				_leftText.text = _leftString.str.Replace("%1s", count.ToString()).ToUpper();
			}

			_closeChest.fade.value = 0;
			_openChest.fade.value = 0;
			_gift.fade.value = 0;
			_halo.fade.value = 0;
			_leftTextFade.fade.value = 0;
			_nameTextFade.fade.value = 0;

			// Coins win when both amounts are set: only the coin value is shown, although both
			// amounts were paid into the wallet above.
			if (obj.CoinsPrice != 0) {
				_value.gameObject.SetActive(true);
				_value.fade.value = 0;
				_valueCount.text = obj.CoinsPrice.ToString();
				_valueImage.sprite = _coinSprite;
				_valueOutline.effectColor = _coinColor;
			} else if (obj.CrystalPrice != 0) {
				_value.gameObject.SetActive(true);
				_value.fade.value = 0;
				_valueCount.text = obj.CrystalPrice.ToString();
				_valueImage.sprite = _crystalSprite;
				_valueOutline.effectColor = _crystalColor;
			} else {
				_value.gameObject.SetActive(false);
			}

			_closeChest.fade.StartAnim(_closeChestAppearConfig, 0);
			_leftTextFade.fade.StartAnim(_closeChestAppearConfig, 0);

			// Clearing first keeps one handler per stage, so a single tap never fires two stages.
			_filter.onClick.RemoveAllListeners();
			_filter.onClick.AddListener(
			() => {
				Open();
			});
		}

		private void Open () {
			_closeChest.fade.StartAnim(_closeChestHideConfig, 0);
			_leftTextFade.fade.StartAnim(_closeChestHideConfig, 0);
			_openChest.fade.StartAnim(_openChestAppearConfig, 0, DisplayGift);
			SoundEventManager.I.PlayMulti(_openBoxSound, 0);
			_filter.onClick.RemoveAllListeners();
			_filter.onClick.AddListener(
			() => {
				PassOpen();
			});
		}

		/// <summary>
		/// Taps during the opening land here and call Finish(true) on both chest fades; this
		/// listener stays until DisplayGift replaces it.
		/// </summary>
		private void PassOpen (){
			_closeChest.fade.Finish(true);
			_openChest.fade.Finish(true);
		}

		private void DisplayGift () {
			_openChest.fade.StartAnim(_openChestHideConfig, 0);
			_gift.fade.StartAnim(_giftAppearConfig, 0, PrepareNext);
			_nameTextFade.fade.StartAnim(_giftAppearConfig, 0);
			_halo.fade.StartAnim(_haloAppearConfig, 0);
			_value.fade.StartAnim(_giftAppearConfig, 0);
			MonoSingleton<JingleManager>.instance.PlayUnlockSkinJingle(false);
			_filter.onClick.RemoveAllListeners();
			_filter.onClick.AddListener(
			() => {
				PassDisplayGift();
			});			
		}

		private void PassDisplayGift (){
			_openChest.fade.Finish(true);
			_gift.fade.Finish(true);
			_nameTextFade.fade.Finish(true);
			_halo.fade.Finish(true);
		}

		/// <summary>
		/// Runs when the gift fade completes; only from here does a tap move on to the next chest.
		/// </summary>
		private void PrepareNext () {
			_walletCoins.AddReward();
			_walletCrystals.AddReward();
			_filter.onClick.RemoveAllListeners();
			_filter.onClick.AddListener(
			() => {
				Next();
			});
		}

		private void Next () {
			if (_objects.Count == 0) {
				_chestPan.gameObject.SetActive(false);
				MonoSingleton<DiscoveryManager>.instance.EndCollect();
			} else {
				InitWith(_objects[0]);
				_objects.RemoveAt(0);
			}
		}
	}

	[System.Serializable]
	public class DiscoveryObject
	{
		public bool IsSkin;
		public ESkinName Skin;
		public Sprite Sprite;
		public List<Material> Materials = new List<Material>();
		public TranslatedString Name;
		public int CoinsPrice;
		public int CrystalPrice;

		/// <summary>
		/// Copies every field, but Materials ends up as the same list instance as the model's, so
		/// changes to one list show in both.
		/// </summary>
		public DiscoveryObject(DiscoveryObject model){
			this.IsSkin = model.IsSkin;
			this.Skin = model.Skin;
			this.Sprite = model.Sprite;
			this.Name = model.Name;
			this.CoinsPrice = model.CoinsPrice;
			this.CrystalPrice = model.CrystalPrice;
			this.Materials = model.Materials;
		}

		/// <summary>
		/// Random.Range with int arguments excludes the upper bound, so any index from 0 to Count-1
		/// can be picked; an empty list returns null.
		/// </summary>
		public Material GetRandomMaterial() {
			if( this.Materials.Count == 0)
				return null;

			int randomVal = Random.Range( 0, this.Materials.Count );
			return Materials[randomVal];
		}
	}
}
