/*
 * A pooled UI bubble made of body, eyes, eyebrows, blink and a UiSkin accessory. Init picks
 * textures from BubbleLibrary by type and life. A Blast bubble gets its named skin, and any other
 * type gets a mechanic part through the skin's CustomInit. Both Init overloads then stretch the
 * rect to fill its parent. StartAnims runs the body scale animation list, shows or hides the blink
 * and starts the eyes at the same moment as the body. StopAnims resets all three, and OnDisable
 * calls it while AnimationManager still exists.
 */
using CustomAnim;
using CustomTools;
using MemoryManagement;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito {
    public class UiBubble : UnityPoolObject {
        [Header("Body")]
        [SerializeField]
        private RectTransform _bodyAnchor;

        [SerializeField]
        private RawImage _body;

        [SerializeField]
        private AnimComponentUI _bodyAnim;

        [SerializeField]
        private AnimListConfig _bodyAnimList;

        public AnimComponent2D bodyAnim { get { return _bodyAnim; } }

        /// <summary>
        /// Fetched from AnimationManager on the first StartAnims that has a body animation, then
        /// reused.
        /// </summary>
        private AnimListData _bodyAnimData;

        [Header("Eyes")]
        [SerializeField]
        private RectTransform _eyesAnchor;

        [SerializeField]
        private RawImage _eyes;

        [SerializeField]
        private RawImage _eyebrows;

        [SerializeField]
        private EyeAnimUi _eyesAnim;

        [Header("Blink")]
        [SerializeField]
        private RawImage _blink;

        [SerializeField]
        private BlinkEyeAnim _blinkAnim;

        [Header("Skin")]
        [SerializeField]
        private RectTransform _outAnchor;

        [SerializeField]
        private UiSkin _skin;

        [Header("Linking")]
        [SerializeField]
        private RectTransform _rectTransform;

        /// <summary>
        /// A Blast bubble keeps scale 1 and hides its eyebrows. Other types use the library's
        /// mechanic scale and show the eyebrows. UiSkin.CustomInit does not change the skin's name,
        /// so a non-Blast bubble keeps whatever skinName it last had.
        /// </summary>
        public void Init(EBubbleType type, ESkinName skinName, int life) {
            float bodyScale = (type == EBubbleType.Blast) ? 1f : MonoSingleton<BubbleLibrary>.instance.bodyMechanicScale;
            _bodyAnchor.localScale = Vector3.one * bodyScale;
            _body.texture = MonoSingleton<BubbleLibrary>.instance.GetBubbleTexture(type, life);
            _eyes.texture = MonoSingleton<BubbleLibrary>.instance.defaultEyes;
            if (type == EBubbleType.Blast) {
                _eyebrows.gameObject.SetActive(false);
                _skin.Init(skinName, _body, _eyes, life, _outAnchor, _bodyAnchor, _eyesAnchor);
            } else {
                _eyebrows.texture = MonoSingleton<BubbleLibrary>.instance.eyebrows;
                _eyebrows.gameObject.SetActive(true);
                MechanicPart mecPart = MonoSingleton<BubbleLibrary>.instance.GetMechanicPart(type);
                _skin.CustomInit(mecPart.Texture, mecPart.Anchor, mecPart.Depth, _outAnchor, _bodyAnchor, _eyesAnchor);
            }

            InitRectTransform();
        }

        /// <summary>
        /// Sets the skin to None with a life of 1, so only the given body texture and the default
        /// eyes remain.
        /// </summary>
        public void CustomInit(Texture2D bodyTexture, float scale = 1f) {
            _bodyAnchor.localScale = Vector3.one * scale;
            _body.texture = bodyTexture;
            _eyes.texture = MonoSingleton<BubbleLibrary>.instance.defaultEyes;
            _skin.Init(ESkinName.None, _body, _eyes, 1, _outAnchor, _bodyAnchor, _eyesAnchor);

            InitRectTransform();
        }

        public void StartAnims() {
            // Stays 0 when there is no body animation, so the eyes then start from their
            // beginning.
            float time = 0f;
            if (_bodyAnim != null && _bodyAnimList != null) {
                if (_bodyAnimData == null) {
                    _bodyAnimData = MonoSingleton<AnimationManager>.instance.GetAnimListData(_bodyAnimList);
                }
                // The start time returned here is passed to the eyes, which keeps the eyes in step
                // with the randomly started body animation.
                time = _bodyAnim.scale.RandomStartAnimList(_bodyAnimData, RestartBodyAnim);
            }

            if (_blinkAnim != null) {
                // Blink shows for a bubble with no skin, or when SkinLibrary reports blinking on
                // for its skin.
                if (_skin.skinName == ESkinName.None || MonoSingleton<SkinLibrary>.instance.IsBlinkOn(_skin.skinName)) {
                    _blink.gameObject.SetActive(true);
                    _blinkAnim.StartAnim();
                } else {
                    _blink.gameObject.SetActive(false);
                    _blinkAnim.StopAnim();
                }
            }

            if (_eyesAnim != null) {
                _eyesAnim.StartAnimAtSpecificTime(time);
            }
        }

        /// <summary>
        /// Passes itself as the callback again, so each run of the list re-arms the next.
        /// </summary>
        private void RestartBodyAnim() {
            _bodyAnim.scale.StartAnimList(_bodyAnimData, RestartBodyAnim);
        }

        private void OnDisable() {
            // StopAnims is skipped when AnimationManager's internalInstance is null.
            if (MonoSingleton<AnimationManager>.internalInstance != null) StopAnims();
        }

        public void StopAnims() {
            if (_bodyAnim != null) {
                _bodyAnim.scale.Finish(false);
            }
            if (_blinkAnim != null) {
                _blinkAnim.StopAnim();
                _blinkAnim.SetAtStart();
            }
            if (_eyesAnim != null) {
                _eyesAnim.StopAnim();
                _eyesAnim.SetAtStart();
            }
        }

        public void OverrideSpriteColor(Color color) {
            _body.color = color;
            _eyes.color = color;
            _blink.color = color;
            _skin.OverrideSpriteColor(color);
        }

        /// <summary>
        /// The Blast texture and default eyes are set first, so the skin's override textures, if
        /// any, replace them.
        /// </summary>
        public void RefreshLife(int life) {
            _body.texture = MonoSingleton<BubbleLibrary>.instance.GetBubbleTexture(EBubbleType.Blast, life);
            _eyes.texture = MonoSingleton<BubbleLibrary>.instance.defaultEyes;
            _skin.RefreshLife(_body, _eyes, life);
        }

        public void SetMaterial(Material mat, bool avoidBody = false) {
            if (avoidBody) {
                // With avoidBody set, the body's material is cleared to null rather than left as
                // it was.
                _body.material = null;
            } else {
                _body.material = mat;
            }
            _eyes.material = mat;
            _blink.material = mat;
            _skin.SetMaterial(mat);
        }

        /// <summary>
        /// Anchors span the whole parent with zero offsets and unit scale, so the bubble fills its
        /// parent.
        /// </summary>
        private void InitRectTransform() {
            _rectTransform.anchorMin = Vector2.zero;
            _rectTransform.anchorMax = Vector2.one;
            _rectTransform.anchoredPosition = Vector2.zero;
            _rectTransform.sizeDelta = Vector2.zero;
            _rectTransform.localScale = Vector3.one;
        }
    }
}
