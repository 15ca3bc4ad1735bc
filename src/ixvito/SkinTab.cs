/*
 * One per life tab: it shows a background sprite, a filter overlay and a UiBubble borrowed from
 * UiBubbleLibrary and parented under _baseBubble. SkinSelector drives it, calling InitBubble and
 * SetBubbleMaterial for a fixed skin, SetMisteryBubble for a random one, and the background,
 * filter and animation setters when a tab is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomTools;

namespace ixvito
{
    public class SkinTab : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _baseBubble;

        [SerializeField]
        private Image _background;

        [SerializeField]
        private GameObject _filter;

        [SerializeField]
        private GameObject _misteryBubble;

        [SerializeField] private Color _baseColor;

        /// <summary>
        /// Null until InitBubble or a SetMisteryBubble call with on set to true. SetBubbleMaterial,
        /// StartAnims and StopAnims dereference it, so one of those must run first.
        /// </summary>
        private UiBubble _bubble;

        public void SetBubbleMaterial(Material mat)
        {
            _bubble.SetMaterial(mat, false);
        }

        public void InitBubble(EBubbleType type, ESkinName skinName, int life)
        {
            InitBubbleInstance();
            _bubble.Init(type, skinName, life);
        }

        /// <summary>
        /// Borrows the bubble once and reuses it on later calls.
        /// </summary>
        private void InitBubbleInstance()
        {
            if (_bubble == null)
            {
                _bubble = MonoSingleton<UiBubbleLibrary>.instance.GetBubble();
                _bubble.transform.SetParent(_baseBubble);
            }
        }

        public void SetBackgroundSprite(Sprite sprite)
        {
            _background.sprite = sprite;
        }

        public void StartAnims()
        {
            _bubble.StartAnims();
        }

        public void StopAnims()
        {
            _bubble.StopAnims();
        }

        public void SetFilter(bool on)
        {
            _filter.SetActive(on);
        }

        public void SetMisteryBubble(MisteryPack pack, bool on)
        {
            // Hidden on every call. When on is true, the tab's own bubble is handed to the pack
            // instead.
            _misteryBubble.gameObject.SetActive(false);
            if (on)
            {
                InitBubbleInstance();
                pack.InitMisteryBubble(_bubble);
            }
        }
    }
}
