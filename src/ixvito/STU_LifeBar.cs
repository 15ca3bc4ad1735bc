/*
 * Pooled slider that sits above an enemy and shows its life. Init sizes it to the enemy's width,
 * moves it up by the given offset, fills it and makes it fully transparent. Each SetLife updates
 * the value and replays a fade in that chains into a fade out, so the bar appears briefly after
 * every hit. SetDepth keeps it a fixed offset from the depth of its enemy.
 */
using CustomAnim;
using UnityEngine;
using UnityEngine.UI;
using MemoryManagement;

namespace ixvito
{
    public class STU_LifeBar : UnityPoolObject
    {
        #region Editor

        [SerializeField] private Slider _slider;

        [SerializeField] private FadeAnim _fade;
        [SerializeField] private AnimConfig _appearConfig;
        [SerializeField] private AnimConfig _disappearConfig;
        [SerializeField] private int _depthOffset = 50;

        #endregion

        #region API

        /// <summary>
        /// The slider range is 0..startLife, so later SetLife values show as a fraction of the
        /// starting life.
        /// </summary>
        public void Init(int startLife, Vector2 ennemySize, float yOffset)
        {
            RectTransform rect = _slider.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(ennemySize.x, rect.sizeDelta.y);
            rect.anchoredPosition = new Vector2(0, yOffset);

            _slider.minValue = 0;
            _slider.maxValue = startLife;
            _slider.value = startLife;

            _fade.fade.value = 0;
        }

        public void SetLife(int life)
        {
            _slider.value = life;

            _fade.fade.Stop(false);

            StartAppear();
        }

        /// <summary>
        /// The appear animation's end callback starts the disappear, so one call shows the bar and
        /// then hides it again.
        /// </summary>
        void StartAppear()
        {
            _fade.fade.Stop(false);
            _fade.fade.StartAnim(_appearConfig, 0, StartDisappear);
        }

        void StartDisappear()
        {
            _fade.fade.StartAnim(_disappearConfig, 0);
        }

        /// <summary>
        /// Depth 20 with the default offset of 50 puts the bar at z 70.
        /// </summary>
        public void SetDepth(int depth)
        {
            Vector3 position = transform.position;
            position.z = depth + _depthOffset;
            transform.position = position;
        }

        #endregion
    }
}
