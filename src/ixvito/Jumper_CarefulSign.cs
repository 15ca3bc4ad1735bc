/*
 * A pooled warning sign one cell wide. Init plays an alarm sound and chains a fade animation
 * through its completion callback, running it _repeatTime times before calling the onEnd callback
 * once.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;
using MemoryManagement;

namespace ixvito {
    public class Jumper_CarefulSign : UnityPoolObject {
        [SerializeField]
        private MyRenderer _renderer;

        [SerializeField]
        private RendererFade _fadeComp;

        [SerializeField]
        private AnimConfig _fade;

        [SerializeField]
        private float _aspectRatio;

        [SerializeField]
        private int _repeatTime;

        [SerializeField]
        private RefAudioClip _alarmSound;

        private int _times;
        private System.Action _onEnd;

        public Vector2 rendererSize {
            get {
                return _renderer.Size;
            }
        }

        /// <summary>
        /// The size is set before the base pre-use step. Width is one cell and height is width
        /// divided by the aspect ratio: a cell of 100 with aspect 2 gives 100 by 50.
        /// </summary>
        internal protected override void OnPreUsing() {
            float width = GameBoard.instance.cellSize;
            float height = width / _aspectRatio;
            _renderer.Size = new Vector2(width, height);

            base.OnPreUsing();
        }

        public void Init(System.Action onEnd) {
            _times = 0;
            _onEnd = onEnd;
            RepeatAnim();

            SoundEventManager.I.PlayLocked(_alarmSound, 0, null);
        }

        /// <summary>
        /// Each finished fade calls back here. The counter goes up once per fade until it equals
        /// _repeatTime, so with 3 there are three fades and then onEnd. With 0, onEnd fires at once
        /// inside Init, before the alarm sound starts.
        /// </summary>
        void RepeatAnim() {
            if (_times == _repeatTime) {
                if (_onEnd != null) {
                    _onEnd();
                }
                return;
            }

            ++_times;

            _fadeComp.fade.StartAnimAt(_fade, 0, RepeatAnim);
        }
    }
}
