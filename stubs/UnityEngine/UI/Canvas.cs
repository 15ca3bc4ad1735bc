// Stand-in for the Unity engine UI canvas (UnityEngine.Canvas, CanvasGroup; UnityEngine.UI.CanvasScaler,
// GraphicRaycaster). A root screen-space canvas covers the screen as in Unity: its world
// coordinates are screen pixels. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Unity's RenderMode also has ScreenSpaceCamera (1); this stub has only the overlay and
    /// world-space modes.
    /// </summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode _renderMode;
        [SerializeField] private Camera _worldCamera;
        [SerializeField] private float _scaleFactor = 1f;

        public RenderMode renderMode
        {
            get { return _renderMode; }
            set { _renderMode = value; Fit(); }
        }

        public Camera worldCamera
        {
            get { return _worldCamera; }
            set { _worldCamera = value; }
        }

        public float scaleFactor
        {
            get { return _scaleFactor; }
            set { _scaleFactor = value; Fit(); }
        }

        public bool isRootCanvas
        {
            get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; }
        }

        private void OnEnable()
        {
            Fit();
        }

        private void Update()
        {
            Fit();
        }

        // A root overlay canvas is sized to the screen in canvas units and scaled back to pixels.
        private void Fit()
        {
            RectTransform rt = transform as RectTransform;
            if (_renderMode != RenderMode.ScreenSpaceOverlay || rt == null || !isRootCanvas)
            {
                return;
            }
            rt.localScale = new Vector3(_scaleFactor, _scaleFactor, _scaleFactor);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height) / _scaleFactor;
            rt.position = new Vector3(rt.pivot.x * Screen.width, rt.pivot.y * Screen.height, 0f);
        }
    }

    /// <summary>
    /// Unity's CanvasGroup also has blocksRaycasts and ignoreParentGroups, and its raycasting skips
    /// graphics under a group that blocks no raycasts. This stub has neither property, so
    /// GraphicRaycaster here never skips a graphic because of a group.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float _alpha = 1f;
        [SerializeField] private bool _interactable = true;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink
        }

        [SerializeField] private ScaleMode _uiScaleMode;
        [SerializeField] private Vector2 _referenceResolution = new Vector2(800f, 600f);
        [SerializeField] private ScreenMatchMode _screenMatchMode;
        [SerializeField] private float _matchWidthOrHeight;

        public ScaleMode uiScaleMode
        {
            get { return _uiScaleMode; }
            set { _uiScaleMode = value; Handle(); }
        }

        public Vector2 referenceResolution
        {
            get { return _referenceResolution; }
            set { _referenceResolution = value; Handle(); }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return _screenMatchMode; }
            set { _screenMatchMode = value; Handle(); }
        }

        public float matchWidthOrHeight
        {
            get { return _matchWidthOrHeight; }
            set { _matchWidthOrHeight = value; Handle(); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        /// <summary>
        /// Unity resets the canvas factor to 1 when the scaler is disabled. This stub has no
        /// OnDisable, so a disabled scaler leaves its last factor on the canvas.
        /// </summary>
        protected virtual void Update()
        {
            Handle();
        }

        // Unity's formulas: width and height ratios blended in log space, or the smaller (Expand)
        // or larger (Shrink) ratio. A world-space canvas keeps a factor of 1.
        private void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas)
            {
                return;
            }
            // ConstantPixelSize always gives 1 here, while Unity applies the scaler's own
            // scaleFactor setting, which this stub lacks.
            float scale = 1f;
            if (canvas.renderMode != RenderMode.WorldSpace && _uiScaleMode == ScaleMode.ScaleWithScreenSize)
            {
                float w = Screen.width / _referenceResolution.x;
                float h = Screen.height / _referenceResolution.y;
                switch (_screenMatchMode)
                {
                    case ScreenMatchMode.MatchWidthOrHeight:
                        scale = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), _matchWidthOrHeight));
                        break;
                    case ScreenMatchMode.Expand:
                        scale = Mathf.Min(w, h);
                        break;
                    case ScreenMatchMode.Shrink:
                        scale = Mathf.Max(w, h);
                        break;
                }
            }
            if (canvas.scaleFactor != scale)
            {
                canvas.scaleFactor = scale;
            }
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
        // Appends the raycast-target graphics of this canvas under the screen position, topmost
        // first (later in the hierarchy draws on top). As in Unity, this works even when disabled.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                return;
            }
            Vector3 point = eventData.position;
            if (canvas.renderMode == RenderMode.WorldSpace)
            {
                Camera cam = canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
                point = cam.ScreenToWorldPoint(point);
            }
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                RectTransform rt = g.rectTransform;
                if (g.isActiveAndEnabled && g.raycastTarget && rt != null && g.canvas == canvas && rt.rect.Contains(rt.InverseTransformPoint(point)))
                {
                    // Unity also fills the module, distance, depth and sorting fields of each
                    // result; here only gameObject is set.
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
                }
            }
        }
    }
}
