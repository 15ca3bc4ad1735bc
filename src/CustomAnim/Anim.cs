/*
 * Animates a value of type T by splitting it into float channels, one per setter given to the
 * constructor. The constructor builds a Binder from those setters and takes a pooled AnimConfig
 * and AnimData from AnimationManager. Each start method fills start, target and timing on the
 * data, using Extract to turn T into floats. It then calls PrepareForAnim, which stops the
 * previous run, creates a fresh handle and calls the OverrideDataAtStart hook. Last, it gives the
 * data, the active binder and the handle to the manager, which drives the setters every frame. The
 * overwrite binder, when set, is used instead of the base binder.
 */
using System;
using UnityEngine;
using CustomTools;

namespace CustomAnim {
    public abstract class Anim<T> {
        /// <summary>
        /// Used by every start unless _overwriteBinder is non-null; already running animations keep
        /// the binder they were handed.
        /// </summary>
        protected Binder _binder;
        protected Binder _overwriteBinder;

        /// <summary>
        /// Pooled config owned by this instance; the AnimConfig overloads pass the caller's config
        /// to its Copy method instead of keeping the caller's object.
        /// </summary>
        AnimConfig _internalConfig;
        AnimData _data;

        /// <summary>
        /// The state object of the current run only; every start replaces it, so Stop and Finish
        /// reach just the latest run.
        /// </summary>
        AnimHandle _handle;

        public bool isOverrided {
            get {
                return _overwriteBinder != null;
            }
        }

        public abstract T value { get; set; }

        /// <summary>
        /// Static, so one tolerance is shared by all instances and all value types for the
        /// equality, ratio and on-path checks.
        /// </summary>
        protected static float _delta = .01f;
        protected abstract float GetProgressRatio(T current, T start, T target, float delta);
        protected abstract bool IsBetweenStartAndTarget(T current, T start, T target);
        protected abstract bool ApproximatelyEquals(T a, T b, float delta);
        protected abstract void Extract(T t, float[] f);
        protected abstract T Retrieve(float[] f);

        #region lifecycle
        /// <summary>
        /// AnimationManager.instance must already have run Awake, because the pools it hands out
        /// here are created there.
        /// </summary>
        protected Anim(params Action<float>[] sets) {
            _binder = new Binder(sets);
            _handle = new AnimHandle();
            _overwriteBinder = null;

            _internalConfig = AnimationManager.instance.GetAnimConfig();
            _data = AnimationManager.instance.GetAnimData(_internalConfig);

            // The channel count equals the number of setters, which is the number of floats
            // Extract and Retrieve use for this type.
            _data.config.Init(sets.Length);
        }
        #endregion

        /// <summary>
        /// Order matters: the config is attached to the data, then the old run is stopped without
        /// its end callback, then a new handle is made, and only then may a subclass rewrite the
        /// data. An example is AnimAngle changing the target. This must run before
        /// InternalStartAnim, which reads _data.
        /// </summary>
        private void PrepareForAnim() {

            _data.SetConfig(_internalConfig);

            _handle.Stop(false);
            _handle = new AnimHandle();
            OverrideDataAtStart(_data);
        }

        private void PrepareForAnim(AnimConfig config) {
            _internalConfig.Copy(config);

            PrepareForAnim();
        }

        /// <summary>
        /// List runs leave _data untouched; the hook is applied to every entry of the list instead.
        /// </summary>
        private void PrepareForAnim(AnimListData list) {
            _handle.Stop(false);
            _handle = new AnimHandle();

            for (int i = 0; i < list.count; i++) {
                OverrideDataAtStart(list[i]);
            }
        }

        /// <summary>
        /// No-op by default; AnimAngle uses it to pick the shorter turn.
        /// </summary>
        protected virtual void OverrideDataAtStart(AnimData data) {
        }

        protected void ReplaceBinding(params Action<float>[] sets) {
            _binder = new Binder(sets);
        }

        public void OverwriteBinding(params Action<float>[] sets) {
            _overwriteBinder = new Binder(sets);
        }

        public void RemoveOverwriteBinding() {
            _overwriteBinder = null;
        }


        /// <summary>
        /// Turns the current value into elapsed time along start to target. If the value is at
        /// start or off the path it returns 0, so the run starts from the beginning. Example with
        /// floats: start 0, target 10, duration 2, value 5 gives ratio 0.5 and start time 1.
        /// </summary>
        float GetStartTime(T start, T target, float duration) {
            if (ApproximatelyEquals(value, start, _delta)) {
                return 0;
            }
            else if (!IsBetweenStartAndTarget(value, start, target)) {
                return 0;
            }

            float ratio = GetProgressRatio(value, start, target, _delta);

            return ratio * duration;
        }

        #region public animation modes
        /// <summary>
        /// Both endpoints are written into the data's own float arrays, and the curve is looked up
        /// by name in CurveManager.
        /// </summary>
        public void StartAnimAtSpecificTime(T start, T target, float startTime, float duration, float delay, Action onEnd, Action onStart, string curveName) {
           
            Extract(start, _data.config.start);            
            Extract(target, _data.config.target);
            CurveAnim curve = CurveManager.instance.Get(curveName);
            _data.FullSet(startTime, duration, delay, onEnd, onStart, curve);

            PrepareForAnim();

            InternalStartAnim();
        }

        public void StartAnimAt(T start, T target, float duration, float delay, Action onEnd, Action onStart = null, string curveName = "default") {
            StartAnimAtSpecificTime(start, target, 0, duration, delay, onEnd, onStart, curveName);
        }

        /// <summary>
        /// The start point is the value read now through the getter.
        /// </summary>
        public void StartAnim(T target, float duration, float delay = 0, Action onEnd = null, Action onStart = null, string curveName = "default") {         
            StartAnimAtSpecificTime(value, target, 0, duration, delay, onEnd, onStart, curveName);            
        }

        /// <summary>
        /// Resumes from wherever the current value sits on start to target, so a half-finished path
        /// continues instead of restarting.
        /// </summary>
        public void ContinueAnim(T start, T target, float duration, float delay, Action onEnd = null, Action onStart = null, string curveName = "default") {
            float startTime = GetStartTime(start, target, duration);

            StartAnimAtSpecificTime(start, target, startTime, duration, delay, onEnd, onStart, curveName);
        }
        #endregion

        #region animdata modes

        /// <summary>
        /// Timing and callbacks are set on _data before PrepareForAnim attaches the copied config.
        /// </summary>
        public void StartAnimAt(AnimConfig config, float startTime = 0, Action onEnd = null, Action onStart = null) {
            _data.Set(startTime, onEnd, onStart);

            PrepareForAnim(config);

            InternalStartAnim();
        }
                        
        public void StartAnim(AnimConfig config, float startTime = 0, Action onEnd = null, Action onStart = null) {
            _internalConfig.Copy(config);

            // The config's start is replaced by the current value, so the run always begins where
            // the value is now.
            Extract(value, _internalConfig.start);
            _data.SetContinue(_internalConfig, startTime, onEnd, onStart);

            PrepareForAnim();
            InternalStartAnim();
        }

        public void ContinueAnim(AnimConfig config, Action onEnd = null, Action onStart = null) {
            // Retrieve turns the config's float arrays back into T so GetStartTime can compare
            // them with the current value.
            T a = Retrieve(config.start);
            T b = Retrieve(config.target);

            float startTime = GetStartTime(a, b, config.duration);
            _data.Set(startTime, onEnd, onStart);

            PrepareForAnim(config);
            InternalStartAnim();
        }

        /// <summary>
        /// Returns whatever LerpAnimList.RandomStart reports for the chosen start.
        /// </summary>
        public float RandomStartAnimList(AnimListData list, Action onEnd = null) {
            Binder binder = _overwriteBinder == null ? _binder : _overwriteBinder;

            PrepareForAnim(list);
            return AnimationManager.instance.RandomStartAnimList(list, binder, _handle, onEnd);           
        }

        public void StartAnimListAtSpecificTime(AnimListData list, float specificTime, Action onEnd = null) {
            Binder binder = _overwriteBinder == null ? _binder : _overwriteBinder;

            PrepareForAnim(list);
            AnimationManager.instance.StartAnimListAtSpecificTime(list, binder, specificTime, _handle, onEnd);
        }

        public void StartAnimList(AnimListData list, Action onEnd = null, Action onStart = null) {
            Binder binder = _overwriteBinder == null ? _binder : _overwriteBinder;

            PrepareForAnim(list);
            AnimationManager.instance.StartAnimList(list, binder, _handle, onEnd, onStart);
        }

        /// <summary>
        /// Shared by the single-run modes, after _data and _handle are ready.
        /// </summary>
        private void InternalStartAnim() {
            Binder binder = _overwriteBinder == null ? _binder : _overwriteBinder;

            AnimationManager.instance.StartAnim(_data, binder, _handle);
        }
        #endregion

        #region external command

        /// <summary>
        /// Acts only on the handle of the latest run; doEnd is forwarded unchanged.
        /// </summary>
        public void Stop(bool doEnd = false) {
            _handle.Stop(doEnd);         
        }

        public void Finish(bool doEnd) {
            _handle.Finish(doEnd);
        }
        #endregion
    }
}
