/*
 * Base tile for a game-mode button. Init calls Refresh, which asks IsUnlocked (false here and
 * overridden by the subclasses). Refresh then sets the locked or unlocked sprites and binds the
 * button to the valid-selection or the locked-selection event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ixvito
{
    public class UIGameMode : MonoBehaviour
    {
        [SerializeField]
        [Header("Color State")]
        private Sprite _lockedIllustration;

        [SerializeField]
        private Sprite _unlockedIllustration;

        [SerializeField]
        private Sprite _lockedBackground;

        [SerializeField]
        private Sprite _unlockedBackground;

        [SerializeField]
        [Header("Datas")]
        private EGameMode _mode;

        [SerializeField]
        [Header("Event On Button")]
        private UnityEvent _onValidSelection;

        [SerializeField]
        private UnityEvent _onLockedSelection;

        [SerializeField]
        [Header("Linking")]
        private Text _titleText;

        [SerializeField]
        private Image _banner;

        [SerializeField]
        private Image _buttonBackground;

        [SerializeField]
        private AdvancedButton _button;

        [SerializeField]
        private Pan _gameModePan;

        public void Init()
        {
            Refresh();
        }

        private void Refresh()
        {
            // Clearing first keeps one handler per Refresh, even when the state flips between
            // calls.
            _button.onClick.RemoveAllListeners();
            if (IsUnlocked())
            {
                SetSpriteState(true);
                _button.onClick.AddListener(OnValidSelection);
            }
            else
            {
                SetSpriteState(false);
                _button.onClick.AddListener(OnLockedSelection);
            }
        }

        private void SetSpriteState(bool state)
        {
            _banner.sprite = state ? _unlockedIllustration : _lockedIllustration;
            _buttonBackground.sprite = state ? _unlockedBackground : _lockedBackground;
        }

        /// <summary>
        /// Tiles of this base type stay locked.
        /// </summary>
        protected virtual bool IsUnlocked()
        {
            return false;
        }

        /// <summary>
        /// A locked tile only fires its configured event; the mode and the pan are left untouched.
        /// </summary>
        private void OnLockedSelection()
        {
            _onLockedSelection.Invoke();
        }

        private void OnValidSelection()
        {
            // The mode is set before _onValidSelection runs, so its listeners see the chosen mode.
            _gameModePan.gameObject.SetActive(false);
            MainManager.instance.SetMode(_mode);
            _onValidSelection.Invoke();
        }
    }
}
