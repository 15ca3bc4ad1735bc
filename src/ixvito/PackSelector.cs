/*
 * Lists the packs in a single-column pooled grid and opens the level selector for the chosen pack.
 * Init loads the active pack count and saved scroll position, creates the pool once, releases old
 * entries and rebuilds. SetPacks stores the built list and restores the scroll position. Construct
 * numbers packs from 1 and locks those past the max pack when progression is checked. Choosing an
 * unlocked pack stores it as current, resets the level selector to the top and refreshes it before
 * hiding this panel.
 */
namespace ixvito
{
    using CustomTools;
    using MemoryManagement;
    using MyCollection;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class PackSelector : MonoBehaviour
    {
        [SerializeField, Header("Linking")]
        UiPack _model;
        [SerializeField]
        GridSizer _gridSizer;
        [SerializeField]
        ScrollRect _scroll;
        [SerializeField]
        LevelSelector _levelSelector;
        [SerializeField]
        GameObject _pan;
        [SerializeField, UnityReadOnly]
        int _packCount;

        [SerializeField, Header("Sounds")]
        RefAudioClip _onShowUpSound;
        [SerializeField]
        RefAudioClip _hideSound;

        [SerializeField, Header("Translation")]
        TranslatedString _packTemplate;

        List<UiPack> _packs = new List<UiPack>();
        UnityPool _pool;
        float _slider;

        public string packTemplate
        {
            get
            {
                return _packTemplate.str;
            }
        }

        void Start()
        {
        }

        public void PlayShowUpSound()
        {
            SoundEventManager.I.Play(_onShowUpSound, 0f);
        }

        public void PlayHideSound()
        {
            SoundEventManager.I.Play(_hideSound, 0f);
        }

        public void SaveSlider()
        {
            PlayerPrefData.instance.PackSlider.val = _scroll.verticalNormalizedPosition;
        }

        public void Init()
        {
            // Applies the value kept from the previous Init. The freshly read prefs value is
            // applied only after the rebuild below.
            _scroll.verticalNormalizedPosition = _slider;
            _packCount = Loader.instance.activePackCount;
            _slider = PlayerPrefData.instance.PackSlider.val;

            if (_pool == null)
            {
                // The pool is sized from the pack count at the first Init and reused afterwards.
                _pool = UnityPoolTable.instance.AddPool(_model, (uint)_packCount, 10, true, true, true, null, true);
            }

            Clear();

            // One column, with one line per pack.
            _gridSizer.Init(1, _packCount, Construct, SetPacks);
            _scroll.verticalNormalizedPosition = _slider;
        }

        void SetPacks(List<UiPack> packs)
        {
            _packs = packs;
            _scroll.verticalNormalizedPosition = _slider;
        }

        public void Clear()
        {
            for (int i = 0; i < _packs.Count; i++)
            {
                _packs[i].Release();
            }

            _packs.Clear();
        }

        UiPack Construct(int index)
        {
            // Grid cells are 0-based, but packs are numbered from 1. Cell 0 becomes pack 1, and
            // that number is compared with maxPack and currentPack.
            index = index + 1;
            string title = _packTemplate.str.Replace("%1$d", index.ToString());
            
            UiPack uiPack = (UiPack)_pool.GetFreeResource();
            int packIndexSelected = PlayerSelection.instance.currentPack;
            int maxPack = ClassicProgression.instance.maxPack;
            bool checkProgression = ClassicProgression.instance.checkProgression;

            // For example, with maxPack 3, packs 1–3 are unlocked and 4 onward locked. The last
            // argument flags the currently selected pack.
            if (index <= maxPack || !checkProgression)
            {
                uiPack._locked = false;
                uiPack.InitUnlockedState(index, title, OnPackItemClick, index == packIndexSelected);
            }
            else
            {
                uiPack._locked = true;
                uiPack.InitLockedState(index, title, OnPackItemClick);
            }

            return uiPack;
        }

        void OnPackItemClick(UiPack pack)
        {
            if (!pack._locked || AppConfig.CheatCode_UnlockAll)
            {
                OnPackSelection(pack);
            }
            else
            {
                OnLockedPackSelection(pack);
            }
        }

        void OnPackSelection(UiPack pack)
        {
            PlayerSelection.instance.SetPack(pack.PackIndex);
            // The reset comes before Refresh, so the new pack's levels open at the top rather than
            // at the previous scroll position.
            _levelSelector.ResetSliderValue();
            _levelSelector.Refresh();
            _pan.SetActive(false);
            HandleTracking.instance.PackSelector_Pack(pack.PackIndex);
        }

        void OnLockedPackSelection(UiPack pack)
        {
            ToastManager.instance.DisplayOnLockedPack();
        }

        void SaveSliderValue(float value)
        {
            PlayerPrefData.instance.PackSlider.val = value;
        }
    }
}
