/*
 * A pooled grid button for one skin. InitButton stores the skin and payment type, fills the price
 * view and icon, and takes a UiBubble from UiBubbleLibrary if the button has none. The bubble is
 * parented and initialised with life 1. Refresh then applies the state for the current life:
 * colour, locked, unlocked and selected views, the new badge, the click listener and the
 * animations. OnRelease gives the bubble back, so a reused button fetches a fresh one on its next
 * InitButton.
 */
using UnityEngine;
using System;
using CustomAnim;
using UnityEngine.UI;
using CustomTools;
using MyCollection;
using MemoryManagement;

namespace ixvito
{
    public class UiSkinButton : UnityPoolObject
    {
        [Header("Specs")]
        [SerializeField]
        private Color _lockedColor;
        [SerializeField] private Color _unlockedColor;

        [SerializeField]
        private Sprite _coinsSprite;

        [SerializeField]
        private Sprite _videoSprite;

        [SerializeField]
        private Sprite _crystalSprite;


        [Header("Linking")]
        [SerializeField]
        private CustomButton _button;
        [SerializeField]
        private RectTransform _bubbleRoot;
        [SerializeField]
        private GameObject _viewSelected;
        [SerializeField]
        private GameObject _viewLocked;
        [SerializeField]
        private GameObject _viewPrice;
        [SerializeField]
        private GameObject _viewUnlocked;
        [SerializeField]
        private CustomCount _price;
        [SerializeField]
        private Image _moneyIcon;
        [SerializeField]
        private GameObject _new;

        private ESkinName _skinName;
        private EPaymentType _paimentType;


        private UiBubble _bubble;

        /// <summary>
        /// Reads the displayed count, so for video skins it is the remaining number after
        /// RefreshVideoPayment.
        /// </summary>
        public int price
        {
            get
            {
                return _price.count;
            }
        }
        public EPaymentType paymentType
        {
            get
            {
                return _paimentType;
            }
        }

        public ESkinName skinName
        {
            get
            {
                return _skinName;
            }
        }

        /// <summary>
        /// Must run before Refresh and SetMaterial, which both use _bubble. The bubble always
        /// starts with life 1 here; Refresh switches it to the real life.
        /// </summary>
        public void InitButton(ESkinName skinName, EPaymentType paymentType,int price = 0)
        {
            _skinName = skinName;
            SetPayment(paymentType,price);
            if (_bubble == null)
            {
                _bubble = MonoSingleton<UiBubbleLibrary>.instance.GetBubble();
            }
            _bubble.transform.SetParent(_bubbleRoot);
            _bubble.Init(EBubbleType.Blast , skinName,1);
            _button.ui = MonoSingleton<MenuManager>.instance.ui;
        }

        /// <summary>
        /// Payment types other than coins, crystals and video hide the price view and leave the
        /// count unchanged.
        /// </summary>
        private void SetPayment(EPaymentType paymentType , int price)
        {
            _paimentType = paymentType;
            switch (paymentType)
            {
                case EPaymentType.Coins:
                    _viewPrice.SetActive(true);
                    _price.count = price;
                    _moneyIcon.sprite = _coinsSprite;
                    break;
                case EPaymentType.Crystals:
                    _viewPrice.SetActive(true);
                    _price.count = price;
                    _moneyIcon.sprite = _crystalSprite;
                    break;
                case EPaymentType.Video:
                    _viewPrice.SetActive(true);
                    _price.count = price;
                    _moneyIcon.sprite = _videoSprite;
                    break;
                default:
                    _viewPrice.SetActive(false);
                    break;
            }
        }

        public void Refresh(int life, Action onSelection,bool isNew, bool locked, bool selected = false)
        {
            // The new badge shows only on locked skins, and the selected view only on unlocked
            // ones.
            _new.gameObject.SetActive(isNew && locked);
            Color color = (locked ? _lockedColor : _unlockedColor);
            _bubble.OverrideSpriteColor(color);
            _viewLocked.SetActive(locked);
            _viewUnlocked.SetActive(!locked);
            _viewSelected.SetActive(!locked && selected);
            _bubble.RefreshLife(life);

            // Listeners are cleared on every refresh, so a refreshed or reused button has at most
            // one action; a null action leaves it with no click handler.
            _button.onClick.RemoveAllListeners();
            if (onSelection != null)
                _button.onClick.AddListener(() => onSelection());


            if (locked)
                _bubble.StopAnims();
            else
                _bubble.StartAnims();
        }

        public void SetMaterial(Material mat)
        {
            _bubble.SetMaterial(mat, false);
        }
        /// <summary>
        /// The bubble is released and nulled before the base release, so the next InitButton takes
        /// a new bubble.
        /// </summary>
        public override void OnRelease()
        {
            if (_bubble != null)
            {
                _bubble.Release();
                _bubble = null;
            }
            base.OnRelease();
        }

        /// <summary>
        /// Changes only the number; the icon and the price view stay as set by InitButton.
        /// </summary>
        public void RefreshVideoPayment(int price)
        {
            _price.count = price;
        }
    }
}
