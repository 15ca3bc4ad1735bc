/*
 * Pooled level button with three looks: locked, in progress and unlocked. Each look is set by its
 * own Init method after the shared Init stores the indices, rewires the click and writes the
 * title. Locked uses the locked sprite with the default colour. In progress and unlocked share the
 * unlocked sprite and differ only in colour. Every state keeps the button interactable, so clicks
 * on locked levels still reach the selector, which decides the response from _locked.
 */
namespace ixvito
{
    using CustomTools;
    using MemoryManagement;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class UiLevel : UnityPoolObject
    {
        [SerializeField]
        AdvancedButton _button;
        [SerializeField]
        Text _title;
        [SerializeField]
        GameObject _lockedPanel;
        [SerializeField]
        GameObject _unlockedPanel;
        [SerializeField]
        Image _backgroundImage;
        [SerializeField]
        Sprite _lockedBackground;
        [SerializeField]
        Sprite _unlockedBackground;
        [SerializeField]
        Color _inProgressColor;
        [SerializeField]
        Color _defaultColor;

        [SerializeField, UnityReadOnly]
        int _levelIndex;
        [SerializeField, UnityReadOnly]
        int _packIndex;

        /// <summary>
        /// Set by LevelSelector before the state is initialised and read on click. NonSerialized
        /// keeps it out of saved data.
        /// </summary>
        [NonSerialized]
        public bool _locked;

        public void InitLockedState(int levelIndex, int packIndex, Action<UiLevel> onSelection)
        {
            Init(levelIndex, packIndex, onSelection);
            _backgroundImage.sprite = _lockedBackground;
            _backgroundImage.color = _defaultColor;
            _lockedPanel.SetActive(true);
            _unlockedPanel.SetActive(false);
            _button.interactable = true;
            // Locked buttons get the locked sound; the other two states get the next-page sound.
            _button.clipSound = MenuManager.instance.lockedSound;
        }

        public void InitInProgressState(int levelIndex, int packIndex, Action<UiLevel> onSelection)
        {
            Init(levelIndex, packIndex, onSelection);
            _backgroundImage.sprite = _unlockedBackground;
            _backgroundImage.color = _inProgressColor;
            _lockedPanel.SetActive(false);
            _unlockedPanel.SetActive(true);
            _button.interactable = true;
            _button.clipSound = MenuManager.instance.nextPageSound;
        }

        public void InitUnlockedState(int levelIndex, int packIndex, Action<UiLevel> onSelection)
        {
            Init(levelIndex, packIndex, onSelection);
            _backgroundImage.sprite = _unlockedBackground;
            _backgroundImage.color = _defaultColor;
            _lockedPanel.SetActive(false);
            _unlockedPanel.SetActive(true);
            _button.interactable = true;
            _button.clipSound = MenuManager.instance.nextPageSound;
        }

        private void Init(int levelIndex, int packIndex, Action<UiLevel> onSelection)
        {
            _levelIndex = levelIndex;
            _packIndex = packIndex;
            SetButton(onSelection);
            SetTittle();
        }

        private void SetButton(Action<UiLevel> onSelection)
        {
            _button.ui = MenuManager.instance.ui;
            // Pooled instances are reused, so old listeners are cleared first. Without this, a
            // recycled button would also fire the callback from its previous use.
            _button.onClick.RemoveAllListeners();
            // Passes this button, so the handler reads its level and pack indices at click time.
            _button.onClick.AddListener(() => { onSelection(this); });
        }

        private void SetTittle()
        {
            // The title is 1-based: level index 0 shows "1".
            _title.text = (_levelIndex + 1).ToString();
        }

        public int LevelIndex
        {
            get
            {
                return _levelIndex;
            }
        }

        public int PackIndex
        {
            get
            {
                return _packIndex;
            }
        }
    }
}
