/*
 * Displays one pack tile in either a locked or an unlocked look and reports taps to the caller.
 * Both public init methods go through Init, which stores the index, rebinds the button to the
 * given callback and writes the title in upper case. Each state then sets the background sprite,
 * shows its panel and picks the click sound from MenuManager. The selection check icon is only
 * shown for an unlocked pack that the caller marks as selected.
 */
using System;
using CustomTools;
using MemoryManagement;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    /// <summary>
    /// This class is used to manage the vizualisation of the packs
    /// </summary>
    public class UiPack : UnityPoolObject
    {
        #region Fields

        [SerializeField] private AdvancedButton _button;
        [SerializeField] private Text           _title;

        [SerializeField] private GameObject _lockedPanel;
        [SerializeField] private GameObject _unlockedPanel;
        [SerializeField] private Image      _backgroundImage;
        [SerializeField] private Image      _validIcon;

        [SerializeField] private Sprite _lockedBackground;
        [SerializeField] private Sprite _unlockedBackground;

        [UnityReadOnly]
        [SerializeField]
        private                  int _index;
        /// <summary>
        /// Neither init method writes this flag.
        /// </summary>
        [NonSerialized] public          bool _locked;

        #endregion

        #region Public methods

        /// <summary>
        /// A locked tile stays interactable, so a tap plays the locked sound and still calls
        /// onSelection, and the caller must handle locked packs itself.
        /// </summary>
        public void InitLockedState(int index, string packName,Action<UiPack> onSelection)
        {
            Init(index,packName,onSelection);
            
            _backgroundImage.sprite = _lockedBackground;
            
            _lockedPanel.SetActive(true);
            _unlockedPanel.SetActive(false);
            
            _button.interactable = true;
            _button.clipSound = MenuManager.instance.lockedSound;
            
            _validIcon.gameObject.SetActive(false);
        }

        public void InitUnlockedState(int index, string packName, Action<UiPack> onSelection, bool selected)
        {
            // The check icon follows the selected argument, while the locked state always hides
            // it, so a reinitialised tile never keeps a stale mark.
            _validIcon.gameObject.SetActive(selected);
            Init(index,packName,onSelection);
            
            _backgroundImage.sprite = _unlockedBackground;
            
            _lockedPanel.SetActive(false);
            _unlockedPanel.SetActive(true);
            
            _button.interactable = true;
            _button.clipSound = MenuManager.instance.clickSound;
        }
        
        private void Init(int index, string packName, Action<UiPack> onSelection)
        {
            _index = index;
            SetButton(onSelection);
            SetTittle(packName);
        }

        private void SetButton(Action<UiPack> onSelection)
        {
            // The button's ui reference is reassigned on every init from MenuManager.
            _button.ui = MenuManager.instance.ui;
            _button.onClick.RemoveAllListeners();
            // Old listeners are cleared so reinitialising the tile replaces the previous callback.
            // The lambda passes this tile, so the caller can read PackIndex from it.
            _button.onClick.AddListener(() => { onSelection(this); });
        }

        private void SetTittle(string packName)
        {
            // The pack name is shown in upper case, so "forest" displays as "FOREST". A null name
            // would throw here.
            _title.text = packName.ToUpper();
        }

        #endregion

        #region Public accessors

        public int      PackIndex     => _index;

        #endregion
    }
}
