/*
 * Singleton MonoBehaviour that owns the object pools and the list of running animations, and
 * advances them once per frame. Anim<T> and DelayedActionAnim take configs and data from its
 * pools, then call a start method. Each start method assembles pooled pieces into a LerpAnim,
 * LerpAnimList or DelayedAction and appends it to _inProgress. The pieces are an ActionAnim for
 * callbacks, a TimerAnim for time, one LerpAnimF per binder channel and an InternalLerpAnim
 * joining them. In LateUpdate every entry is actualized with the frame time, then entries flagged
 * toRemove are dropped and told via OnRemove. The pools exist only after Awake, so animations must
 * not be built before it.
 */
using System.Collections.Generic;
using UnityEngine;
using CustomTools;
using MemoryManagement;

using System;

namespace CustomAnim
{
    public class AnimationManager : MonoSingleton<AnimationManager>
    {
        /// <summary>
        /// Inspector mirror of the running animation count, refreshed after removal each frame.
        /// </summary>
        [UnityReadOnly]
        [SerializeField]
        private int _animCount;
        /// <summary>
        /// Kept in start order, which is also the order of updates.
        /// </summary>
        private List<IAnim> _inProgress = new List<IAnim>();

        /// <summary>
        /// Initial size of the general pools; expandPool is passed to every pool as its expand
        /// argument.
        /// </summary>
        [SerializeField]
        private int globalPoolSize = 50;

        [SerializeField]
        private int specificPoolSize = 50;

        [SerializeField]
        private int expandPool = 10;

        /// <summary>
        /// Inspector mirror of _animDataPool.size, refreshed each frame.
        /// </summary>
        [UnityReadOnly]
        [SerializeField]
        private int _animDataCount;
        
        private Pool<AnimData> _animDataPool;
        private Pool<ActionAnim> _actionPool;
        private Pool<CurveAnim> _curvePool;
        private Pool<TimerAnim> _timerPool;
        private Pool<DelayedAction> _delayedPool;
        private Pool<LerpAnim> _lerpPool;
        private Pool<InternalLerpAnim> _internalLerpPool;
        private Pool<LerpAnimList> _lerpListPool;
        private Pool<LerpAnimF> _lerpFPool;
        /// <summary>
        /// Only GetFreeLinker draws from this pool; Binder builds its linkers with new.
        /// </summary>
        private Pool<LinkerAnimF> _linkerFPool;

        [SerializeField]
        private int configPoolSize = 30;

        [SerializeField]
        private int listDataPoolSize = 50;

        private Pool<AnimConfig> _animConfigPool;
        private Pool<AnimListData> _animListDataPool;

        /// <summary>
        /// Set at the start of Init.
        /// </summary>
        private bool _isInit;
        public bool isInit {
            get {
                return _isInit;
            } 
        }

        /// <summary>
        /// The first instance becomes the singleton and survives scene loads. A later duplicate
        /// destroys its object and returns before Init, so only the surviving instance builds
        /// pools.
        /// </summary>
        private void Awake() {
            if (internalInstance == null) {
                _instance = this;
                DontDestroyOnLoad(gameObject);

            }
            else if (internalInstance != this) {
                Destroy(gameObject);
                return;
            }

            Init();

            var current = instance;
        }

        /// <summary>
        /// Pool sizes are read from the serialized fields here, so changing them after Awake does
        /// not affect the pools.
        /// </summary>
        private void Init() {
            _isInit = true;

            _animDataPool = new Pool<AnimData>(ConstructAnimData, globalPoolSize, expandPool);
            _actionPool = new Pool<ActionAnim>(ConstructAction, globalPoolSize, expandPool);
            _curvePool = new Pool<CurveAnim>(ConstructCurveAnim, globalPoolSize, expandPool);
            _timerPool = new Pool<TimerAnim>(ConstructTimerAnim, globalPoolSize, expandPool);
            _lerpPool = new Pool<LerpAnim>(ConstructLerpAnim, globalPoolSize, expandPool);
            _delayedPool = new Pool<DelayedAction>(ConstuctDelayedAction, globalPoolSize, expandPool);
            _internalLerpPool = new Pool<InternalLerpAnim>(ConstructInternalLerp, globalPoolSize, expandPool);
            _lerpListPool = new Pool<LerpAnimList>(ConstructLerpList, globalPoolSize, expandPool);

            _lerpFPool = new Pool<LerpAnimF>(ConstructLerpAnimF, specificPoolSize, expandPool);
            _linkerFPool = new Pool<LinkerAnimF>(ConstructLinkerF, specificPoolSize, expandPool);
            _animConfigPool = new Pool<AnimConfig>(ConstructAnimConfig, configPoolSize, expandPool);
            _animListDataPool = new Pool<AnimListData>(ConstructListData, listDataPoolSize, expandPool);
        }

        public LinkerAnimF GetFreeLinker() {
            return _linkerFPool.GetFreeResource();
        }

        public CurveAnim GetFreeCurve() {
            return _curvePool.GetFreeResource();
        }

        /// <summary>
        /// Parameter order is onStart then onEnd; Anim&lt;T&gt; passes only the config.
        /// </summary>
        public AnimData GetAnimData(AnimConfig config, Action onStart = null, Action onEnd = null) {
            AnimData data = _animDataPool.GetFreeResource();
            data.Init(config, onStart, onEnd);
            return data;
        }

        public AnimConfig GetAnimConfig() {
            return _animConfigPool.GetFreeResource();
        }

        public AnimListData GetAnimListData(AnimListConfig toCopy) {
            var listData = _animListDataPool.GetFreeResource();
            listData.Init(toCopy);
            return listData;
        }

        #region constructors    
        AnimData ConstructAnimData() {
            return new AnimData();
        }

        ActionAnim ConstructAction() {
            return new ActionAnim();
        }

        CurveAnim ConstructCurveAnim() {
            return new CurveAnim();
        }

        TimerAnim ConstructTimerAnim() {
            return new TimerAnim();
        }

        LinkerAnimF ConstructLinkerF() {
            return new LinkerAnimF();
        }

        InternalLerpAnim ConstructInternalLerp() {
            return new InternalLerpAnim();
        }

        LerpAnimList ConstructLerpList() {
            return new LerpAnimList();
        }

        DelayedAction ConstuctDelayedAction() {
            return new DelayedAction();
        }

        LerpAnim ConstructLerpAnim() {
            return new LerpAnim();
        }

        LerpAnimF ConstructLerpAnimF() {
            return new LerpAnimF();
        }

        /// <summary>
        /// AnimConfig is a ScriptableObject, so it is made with CreateInstance rather than new.
        /// </summary>
        AnimConfig ConstructAnimConfig() {
            return ScriptableObject.CreateInstance<AnimConfig>();
        }

        AnimListData ConstructListData() {
            return new AnimListData();
        }
        #endregion

        /// <summary>
        /// Runs after the Update methods of other scripts, so animated values written this frame
        /// are applied after gameplay code has run. The counters are read after removal.
        /// </summary>
        private void LateUpdate() {
            ActualizeAnims(Time.deltaTime);
            RemoveFinished();

            _animCount = _inProgress.Count;
            _animDataCount = _animDataPool.size;
        }

        private void ActualizeAnims(float dt) {
            // Count is re-read every pass. If anything called during Actualize adds an entry, that
            // entry is also actualized in the same frame.
            for (int i = 0; i < _inProgress.Count; i++) {
                _inProgress[i].Actualize(dt);
            }
        }

        /// <summary>
        /// Removing while iterating: i is decremented so the element that shifted into slot i is
        /// not skipped. Example: removing index 1 of 0 to 2 moves the old 2 to 1, and i returns to
        /// 1 next pass. OnRemove runs after the entry leaves the list.
        /// </summary>
        private void RemoveFinished() {
            for (int i = 0; i < _inProgress.Count; i++) {
                if (_inProgress[i].toRemove) {
                    var c = _inProgress[i];
                    _inProgress.RemoveAt(i);
                    i--;
                    c.OnRemove();
                }
            }
        }

        /// <summary>
        /// The state is the caller's handle, through which Stop and Finish reach this run.
        /// </summary>
        public void StartAnim(AnimData data, Binder binder, IAnimState state) {
            InternalLerpAnim ila = InitInternalLerpAnim(binder);

            var op = _lerpPool.GetFreeResource();
            op.Init(ila, data, state);

            _inProgress.Add(op);
        }

        /// <summary>
        /// Builds one LerpAnimF per binder channel. The list holding them is newly allocated each
        /// call, not pooled. A fresh ActionAnim is handed to the timer with no callbacks set here.
        /// </summary>
        private InternalLerpAnim InitInternalLerpAnim(Binder binder) {
            var anim = _actionPool.GetFreeResource();
            var timer = _timerPool.GetFreeResource();
            timer.Init(anim);

            List<LerpAnimF> lerps = new List<LerpAnimF>();

            for (int i = 0; i < binder.size; i++) {
                var linker = _lerpFPool.GetFreeResource();
                linker.Init(binder[i]);
                lerps.Add(linker);               
            }

            var ila = _internalLerpPool.GetFreeResource();
            ila.Init(timer, lerps);

            return ila;
        }

        public void StartAnimList(AnimListData list, Binder binder, IAnimState state, Action onEnd = null, Action onStart = null) {
            InternalStartAnimList(list, binder, state, onEnd, onStart);
        }

        /// <summary>
        /// List runs get a separate ActionAnim carrying onStart and onEnd, passed to
        /// LerpAnimList.Init alongside the lerp chain.
        /// </summary>
        private LerpAnimList InternalStartAnimList(AnimListData list, Binder binder, IAnimState state, Action onEnd = null, Action onStart = null) {
            var op = _lerpListPool.GetFreeResource();
            var ila = InitInternalLerpAnim(binder);

            var action = _actionPool.GetFreeResource();
            action.Set(onStart, onEnd);

            op.Init(ila, list, state, action);
            _inProgress.Add(op);

            return op;
        }

        /// <summary>
        /// No onStart is passed; the return value comes straight from RandomStart.
        /// </summary>
        public float RandomStartAnimList(AnimListData list, Binder binder, IAnimState state, Action onEnd = null) {
            var op = InternalStartAnimList(list, binder, state, onEnd);       
            
            return op.RandomStart();        
        }

        public void StartAnimListAtSpecificTime(AnimListData list, Binder binder, float specificTime, IAnimState state, Action onEnd = null) {
            var op = InternalStartAnimList(list, binder, state, onEnd);

            op.StartAtSpecificTime(specificTime);
        }

        /// <summary>
        /// The callbacks are given both to ActionAnim.Set (onStart, onEnd) and to TimerAnim.Set
        /// (onEnd, onStart); the two calls take them in opposite order. The timer starts at time 0.
        /// The config values are read here, so later changes to it do not reach this run.
        /// </summary>
        public void StartDelayedAction(ActionConfig config, IAnimState state) {
            var action = _actionPool.GetFreeResource();
            action.Set(config.onStart, config.onEnd);
            
            var timerAnim = _timerPool.GetFreeResource();
            timerAnim.Init(action);
            timerAnim.Set(0, config.duration, config.delay, config.onEnd, config.onStart);

            var delayedAnim = _delayedPool.GetFreeResource();
            delayedAnim.Init(timerAnim, state);

            _inProgress.Add(delayedAnim);
        }
    }
}
