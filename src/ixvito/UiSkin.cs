/*
 * Places a skin or mechanic accessory image on a bubble. Init draws a named skin's texture, scale,
 * anchor and depth from SkinLibrary. CustomInit takes those values directly and leaves the skin's
 * name unchanged. Both reparent the image under the out, body or eyes anchor and set its sibling
 * order from the depth. RefreshLife lets a named skin replace the bubble's body and eye textures.
 */
using MemoryManagement;
using UnityEngine;
using UnityEngine.UI;
using CustomTools;
using CustomAnim;

namespace ixvito {
    public class UiSkin : UnityPoolObject {
        public ESkinName skinName {
            get { return _skinName; }
        }

        [Header("Linking")]
        [SerializeField]
        private RawImage _image;

        private ESkinName _skinName;

        public void CustomInit(Texture2D texture, ESkinAnchor anchor, ESkinDepth depth, RectTransform outAnchor, RectTransform bodyAnchor, RectTransform eyesAnchor) {
            // A null texture hides the accessory and skips placement and scaling.
            if (texture != null) {
                gameObject.SetActive(true);
                _image.texture = texture;
                SetTransformPosition(anchor, depth, outAnchor, bodyAnchor, eyesAnchor);
                transform.localScale = Vector3.one;
            } else {
                gameObject.SetActive(false);
            }
        }

        public void Init(ESkinName skinName, RawImage body, RawImage eyes, int life, RectTransform outAnchor, RectTransform bodyAnchor, RectTransform eyesAnchor) {
            _skinName = skinName;
            // No skin clears the image and hides it, but RefreshLife still runs and leaves the
            // textures unchanged.
            if (_skinName == ESkinName.None) {
                _image.texture = null;
                gameObject.SetActive(false);
            } else {
                _image.texture = SkinLibrary.instance.GetSkinTexture(_skinName);
                // A named skin with no texture is hidden, yet it is still positioned and scaled.
                gameObject.SetActive(_image.texture != null);
                float scale = SkinLibrary.instance.GetSkinScale(_skinName);
                ESkinAnchor anchor = SkinLibrary.instance.GetSkinAnchor(_skinName);
                ESkinDepth depth = SkinLibrary.instance.GetSkinDepth(_skinName);
                SetTransformPosition(anchor, depth, outAnchor, bodyAnchor, eyesAnchor);
                transform.localScale = Vector3.one * scale;
            }

            // Runs last, so override textures win over whatever the caller set on body and eyes.
            RefreshLife(body, eyes, life);
        }

        private void SetTransformPosition(ESkinAnchor anchor, ESkinDepth depth, RectTransform outAnchor, RectTransform bodyAnchor, RectTransform eyesAnchor) {
            int siblingOffset = 0;
            switch (anchor) {
                case ESkinAnchor.Out:
                    transform.SetParent(outAnchor);
                    break;
                case ESkinAnchor.Body:
                    transform.SetParent(bodyAnchor);
                    break;
                case ESkinAnchor.Eyes:
                    transform.SetParent(eyesAnchor);
                    // Under the eyes anchor the depth index is lowered by one.
                    siblingOffset = -1;
                    break;
            }

            RectTransform thisRect = GetComponent<RectTransform>();
            // The position is reset after reparenting so the image sits on the new anchor's
            // origin.
            thisRect.anchoredPosition = Vector2.zero;

            SetTransformFromDepth(depth, siblingOffset);
        }

        /// <summary>
        /// Example: an Eyes anchor with Front depth gives 2 + (-1) = 1, and with Back depth gives 0
        /// + (-1) = -1.
        /// </summary>
        private void SetTransformFromDepth(ESkinDepth depth, int siblingOffset) {
            int siblingIndex = GetSiblingIndex(depth);
            siblingIndex += siblingOffset;
            transform.SetSiblingIndex(siblingIndex);
        }

        private static int GetSiblingIndex(ESkinDepth depth) {
            switch (depth) {
                case ESkinDepth.Back:
                    return 0;
                case ESkinDepth.BetweenEyesAndBody:
                    return 1;
                case ESkinDepth.Front:
                    return 2;
            }
            // A depth matching none of the three cases gives -1.
            return -1;
        }

        public void OverrideSpriteColor(Color color) {
            _image.color = color;
        }

        /// <summary>
        /// No skin leaves the textures alone. Otherwise, each override is applied only when
        /// SkinLibrary returns a non-null texture.
        /// </summary>
        public void RefreshLife(RawImage body, RawImage eyes, int life) {
            switch (_skinName) {
                case ESkinName.None:
                    break;
                default:
                    Texture2D customBody = SkinLibrary.instance.GetOverrideBodyTexture(_skinName);
                    if (customBody != null) {
                        body.texture = customBody;
                    }
                    Texture2D customEyes = SkinLibrary.instance.GetOverrideEyesTexture(_skinName);
                    if (customEyes != null) {
                        eyes.texture = customEyes;
                    }
                    break;
            }
        }

        public void SetMaterial(Material mat) {
            _image.material = mat;
        }
    }
}
