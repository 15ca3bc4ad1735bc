/*
 * Wraps an InternalLerpAnim as a single IAnim controlled by an IAnimState handle. Each update it
 * honours pause, handles an outside finish, or advances the interpolation. When done it sets
 * toRemove, so OnRemove can snap, mark the state finished and release.
 */
using UnityEngine;

namespace CustomAnim
{
    public class LerpAnim : MemoryManagement.Resource<LerpAnim>, IAnim
    {
        [SerializeField] 
        private InternalLerpAnim _anim;

        [SerializeField] 
        private IAnimState _state;

        private bool _toRemove;

        void IAnim.Actualize(float dt)
        {
            if (_state.isPaused)
            {
                return;
            }

            // When finished from outside, such as by a Stop or Finish call, it snaps to the end
            // only if setAtEnd is still true, then asks to be removed without advancing.
            if (_state.isFinished)
            {
                if (_state.setAtEnd)
                {
                    _anim.SetAtEnd();
                }
                _toRemove = true;
                return;
            }

            _anim.Actualize(dt);
                
            if (_anim.isEnd)
            {
                if (_state.setAtEnd)
                {
                    _anim.SetAtEnd();
                }
                _toRemove = true;
            }
        }

        void IAnim.OnRemove()
        {
            if (_state.setAtEnd)
            {
                _anim.SetAtEnd();
            }

            // Marks the shared state finished, so a handle reports isFinished even when the
            // animation ran to its natural end.
            _state.OnFinish();
            
            Release();
            _anim.OnRemove(_state.doOnEnd);
        }

        public bool toRemove
        {
            get { return _toRemove; }
        }
        
        public void Init(InternalLerpAnim anim, AnimData data, IAnimState state)
        {
            _anim = anim;
            _anim.Set(data);
            _state = state;
            _toRemove = false;
        }
    }
}
