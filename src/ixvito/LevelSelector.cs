/*
 * Builds the scrollable grid of level buttons for the active pack. Refresh releases the previous
 * buttons back to their pool and reloads the pack and saved scroll position. It then asks the grid
 * sizer to build rows through Construct and hand the list back through SetLevels. Construct picks
 * each button's state from classic progression. Clicks either start the game or show a
 * locked-level toast. The scroll position is written to player prefs on every change and reapplied
 * at each rebuild step.
 */
namespace ixvito
{
    using CustomTools;
    using MemoryManagement;
    using MyCollection;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class LevelSelector : MonoBehaviour
    {
        [Header("Specs")]
        [SerializeField]
        int _columns;

        [Header("Linking")]
        [SerializeField]
        CustomText _title;
        [SerializeField]
        UiLevel _model;
        [SerializeField]
        GridSizer _grid;
        [SerializeField]
        ScrollRect _scroll;
        [SerializeField]
        GameObject _pan;
        [SerializeField]
        PackSelector _packSelector;

        DPack _pack;
        UnityPool _pool;
        /// <summary>
        /// Normalized vertical scroll position read from prefs, where 1 is the top of the list and
        /// 0 the bottom.
        /// </summary>
        float _slider;
        /// <summary>
        /// Pack index as returned by the loader, which may differ from the player's selection
        /// because it is passed by ref.
        /// </summary>
        int _loadedPackIndex;

        List<UiLevel> _levels = new List<UiLevel>();

        void Start()
        {
            _scroll.onValueChanged.AddListener(delegate (Vector2 v) { SaveSliderValue(v.y); });
        }

        private void Init()
        {
            int packIndex = PlayerSelection.instance.currentPack;
            _slider = PlayerPrefData.instance.LevelSlider.val;

            bool loadedSuccessfully = false;
            // GetActivePack can rewrite packIndex through ref, so the title and progression checks
            // use the pack actually returned.
            _pack = Loader.instance.GetActivePack(ref packIndex, ref loadedSuccessfully);
            _loadedPackIndex = packIndex;
            _title.text = _packSelector.packTemplate.Replace("%1$d", packIndex.ToString()).ToUpper();
            _scroll.verticalNormalizedPosition = _slider;
        }

        void SaveSliderValue(float value)
        {
            PlayerPrefData.instance.LevelSlider.val = value;
        }

        public void ResetSliderValue()
        {
            // 1 is the top of the scroll range, so the next Refresh opens the list at its first
            // row.
            PlayerPrefData.instance.LevelSlider.val = 1f;
        }

        public void Refresh()
        {
            Clear();
            Init();

            int levelCount = _pack.Levels.Count;
            // For example, 10 levels in 4 columns gives 2.5, rounded up to 3 lines, with the last
            // row holding 2 levels.
            int numLines = Mathf.CeilToInt(levelCount / (float)_columns);

            _grid.Init(_columns, numLines, Construct, SetLevels);
            // The saved position is applied here after grid setup and once more when SetLevels
            // receives the built list.
            _scroll.verticalNormalizedPosition = _slider;
        }

        void SetLevels(List<UiLevel> levels)
        {
            _levels = levels;
            _scroll.verticalNormalizedPosition = _slider;
        }

        public void Clear()
        {
            for (int i = 0; i < _levels.Count; i++)
            {
                // Release returns each button to the pool instead of destroying it.
                _levels[i].Release();
            }

            _levels.Clear();
        }

        UiLevel Construct(int index)
        {
            int levelCount = _pack.Levels.Count;
            // The grid asks for columns times lines cells. Cells past the last level get null;
            // with 10 levels in 4 columns, that is indices 10 and 11.
            if (index >= levelCount)
                return null;

            if (_pool == null)
            {
                // The pool is created on first use, sized from the pack loaded at that time, and
                // is reused for later packs.
                _pool = UnityPoolTable.instance.AddPool(_model, (uint)_pack.Levels.Count, 10, true, true, true, null, true);
            }

            UiLevel uiLevel = (UiLevel)_pool.GetFreeResource();

            int selectedPackIndex = _loadedPackIndex;
            // Only the furthest reached pack is limited by maxLevel; in any other pack the limit
            // is the level count. For example, with maxPack 2 and maxLevel 4, pack 2 shows indices
            // 0–3 unlocked, 4 in progress and 5 onward locked.
            int maxLevel = ClassicProgression.instance.maxPack == selectedPackIndex ? ClassicProgression.instance.maxLevel : levelCount;
            bool checkProgression = ClassicProgression.instance.checkProgression;

            // With progression checks off, every level is shown unlocked.
            if (index < maxLevel || !checkProgression)
            {
                uiLevel._locked = false;
                uiLevel.InitUnlockedState(index, selectedPackIndex, OnLevelItemClick);
            }
            else if (index == maxLevel)
            {
                uiLevel._locked = false;
                uiLevel.InitInProgressState(index, selectedPackIndex, OnLevelItemClick);
            }
            else
            {
                uiLevel._locked = true;
                uiLevel.InitLockedState(index, selectedPackIndex, OnLevelItemClick);
            }

            return uiLevel;
        }

        private void OnLevelItemClick(UiLevel level)
        {
            // The cheat flag lets a locked button start the game as well.
            if (!level._locked || AppConfig.CheatCode_UnlockAll)
            {
                OnLevelSelection(level);
            }
            else
            {
                OnLockedLevelSelection(level);
            }
        }

        void OnLevelSelection(UiLevel level)
        {
            _pan.SetActive(false);
            HandleTracking.instance.LevelSelector_Level(level.PackIndex, level.LevelIndex);
            MainManager.instance.StartGame(level.PackIndex, level.LevelIndex);
        }

        void OnLockedLevelSelection(UiLevel level)
        {
            ToastManager.instance.DisplayOnLockedLevel();
        }
    }
}
