/*
 * Shared behaviour for board bubbles: a subclass supplies raw flags and hit handlers, and the base
 * passes the alive, collidable, token-destroy and life values through the current IBubbleState,
 * which receives the subclass value and returns the final one. Token and touch hits go to the
 * state first, with the subclass handler passed as a callback; the bubble then swaps to whatever
 * state type the state reported. Init reads a DBubble, fetches the state from BubbleStateLibrary,
 * places the bubble on its GameBoard cell and sizes square bounds from BubbleLibrary.
 */
using System;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public abstract class EBubbleBase : IBubble
    {
        /// <summary>
        /// Raw hit points that subclasses decrement directly, while the public life property reads
        /// them through the state.
        /// </summary>
        protected int _life;
        private Vector2i _center;
        private Rect _bounds = new Rect();

        private DBubble _data;
        private IBubbleState _state;


        #region PROPERTIES
        protected abstract bool __hitable { get; }
        protected abstract bool __alive { get; }
        protected abstract bool __isCollidable { get; }
        protected abstract bool __obstacle { get; }
        protected abstract bool __destroyTokenOnCollision { get; }
        protected abstract bool __toRemove { get; }

        #endregion

        #region Constructors

        protected EBubbleBase()
        {

        }

        /// <summary>
        /// Copies another bubble's life, pixel center and bounds, and rebuilds the DBubble from its
        /// grid coord; no Init call follows. bb.life is the state-filtered value, so that is what
        /// gets stored. A state of the same type is requested from the library.
        /// </summary>
        protected EBubbleBase(IBubble bb)
        {
            _life = bb.life;

            _center = bb.center;
            _bounds = bb.bounds;

            _data = new DBubble(bb.coord.x, bb.coord.y, bb.life, bb.type, bb.state.type);

            _state = MonoSingleton<BubbleStateLibrary>.instance.GetState(bb.state.type, MonoSingleton<GameSpecs>.instance.realTime);
        }

        #endregion

        #region BUBBLE PROPERTIES

        protected abstract bool __OnHitFromToken(IBubbleToken token);
        protected abstract bool __OnHitFromTouch();
        #endregion



        #region PROTECTED VIRTUAL
        /// <summary>
        /// Unfiltered life that the life property hands to the state; a subclass can override it to
        /// report a fixed value.
        /// </summary>
        protected virtual int __life
        {
            get { return _life; }
        }
        #endregion

        #region IBubble INTERFACE

        /// <summary>
        /// hitable, obstacle and toRemove expose the subclass value unchanged, whereas alive,
        /// isCollidable, destroyTokenOnCollision and life pass it through the current state first.
        /// </summary>
        public bool hitable
        {
            get { return __hitable; }
        }

        public bool alive
        {
            get
            {
                return _state.Alive(__alive);
            }
        }

        public bool isCollidable
        {
            get
            {
                return _state.IsCollidable(__isCollidable);
            }
        }

        public bool obstacle
        {
            get { return __obstacle; }
        }

        public bool destroyTokenOnCollision
        {
            get
            {
                return _state.DestroyTokenOnCollision(__destroyTokenOnCollision);
            }
        }

        public bool toRemove
        {
            get { return __toRemove; }
        }

        public IBubbleState state
        {
            get { return _state; }
        }

        public abstract EBubbleType type { get; }

        public virtual int life
        {
            get { return _state.Life(__life); }
        }

        /// <summary>
        /// x is the column and y the row of the grid cell, rebuilt from the DBubble on each read.
        /// </summary>
        public virtual Vector2i coord
        {
            get
            {
                return new Vector2i(_data.Col, _data.Row);
            }
        }

        public virtual Vector2i center
        {
            get { return _center; }
        }

        public virtual Rect bounds
        {
            get { return _bounds; }
        }

        public virtual float minApparitionDuration { get { return 0f; } }

        /// <summary>
        /// When false, Init forces state None and hits bypass the state entirely.
        /// </summary>
        public virtual bool enableState { get { return true; } }


        /// <summary>
        /// This check ResultState in case the state can change the result
        /// like rebound would revert the hit from an unreffering token
        /// </summary>
        public bool OnHitFromToken(IBubbleToken token)
        {

            if (this.enableState)
            {
                EBubbleStateType resultState = _state.type;

                // The subclass handler is deferred as a callback, so the state decides whether it
                // runs and what result comes back.
                bool toReturn = _state.OnHitFromToken(out resultState, token, () => __OnHitFromToken(token));

                // The state is swapped only after the old state has resolved the hit.
                this.HandleStateChange(resultState);

                return toReturn;
            }
            else
            {
                return __OnHitFromToken(token);
            }
        }

		public bool HandleStateChange(EBubbleStateType newState)
        {

            // Only a different type triggers a swap. The outgoing state is released before its
            // replacement is fetched, and the return value reports whether a swap happened.
            if (this.state.type != newState)
            {

                _state.Release();

                _state = MonoSingleton<BubbleStateLibrary>.instance.GetState(newState, MonoSingleton<GameSpecs>.instance.realTime);

                return true;
            }

            return false;
        }

        /// <summary>
        /// This check ResultState in case the state can change the result
        /// like rebound would revert the hit from the fingers of the user
        /// </summary>
        public bool OnHitFromTouch()
        {
            if (this.enableState)
            {
                EBubbleStateType resultState = _state.type;

                bool toReturn = _state.OnHitFromTouch(out resultState, () => __OnHitFromTouch());

                this.HandleStateChange(resultState);

                return toReturn;
            }
            else
            {
                return __OnHitFromTouch();
            }
        }

        #endregion

        #region INIT

        /// <summary>
        /// Sets data and life, picks the state (None when states are disabled), then positions and
        /// sizes the bubble.
        /// </summary>
        public virtual void Init(DBubble data)
        {
            _data = data;

            _life = _data.Life;

            EBubbleStateType stateType = enableState ? _data.State : EBubbleStateType.None;

            _state = MonoSingleton<BubbleStateLibrary>.instance.GetState(stateType, MonoSingleton<GameSpecs>.instance.realTime);



            // SetPosition must come first because SetRectSize centres the bounds on _center.
            SetPosition();
            SetRectSize();

        }
        /// <summary>
        /// Sets life, state and a DBubble at column 0, row 0 without touching center or bounds, so
        /// those keep whatever they held before.
        /// </summary>
        public void CustomInit(int life, EBubbleStateType stateType)
        {
            _state = MonoSingleton<BubbleStateLibrary>.instance.GetState(stateType, MonoSingleton<GameSpecs>.instance.realTime);

            _data = new DBubble(0, 0, life, type, stateType);

            _life = life;
        }

        #endregion

        #region UTILS

        private void SetPosition()
        {
            _center = MonoSingleton<GameBoard>.instance.GetCellPosition(_data.Col, _data.Row);
        }

        protected void SetRectSize()
        {
            float size = MonoSingleton<BubbleLibrary>.instance.GetBubbleSize(this.type, _life);

            // Bounds form a square centred on the cell. For example, center (100, 50) and size 40
            // give a rect starting at (80, 30) with width and height 40.
            _bounds.Set(_center.x - size / 2, _center.y - size / 2, size, size);
        }

        public bool IsAt(int col, int row)
        {
            return _data.Col == col && _data.Row == row;
        }

        /// <summary>
        /// Hit test in pixel space against the bounds, unlike IsAt, which compares grid cells.
        /// </summary>
        public bool IsIn(float x, float y)
        {
            return _bounds.Contains(new Vector2(x, y));
        }

        public virtual void Release()
        {

        }

        #endregion

        public void InitDisplayAnim()
        {

        }

        /// <summary>
        /// No animation is played: delay and onStart are unused, and onEnd, if given, fires at
        /// once.
        /// </summary>
        public virtual void StartDisplayAnim(float delay, Action onEnd, System.Action onStart)
        {
            if (onEnd != null)
            {
                onEnd();
            }
        }

        public override string ToString()
        {
            return "EBubble" + this.type + " " + this.state.type + " " + this.life + " " + this.coord;
        }
    }
}
