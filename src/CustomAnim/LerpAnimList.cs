/*
 * Plays the AnimData entries of an AnimListData one after another, reusing a single
 * InternalLerpAnim that Set reloads for each entry. _index tracks the current entry. The
 * list-level ActionAnim fires its start callback with the first entry and its end callback on
 * removal. IAnimState gives pause and outside-finish control the same way as a single LerpAnim. It
 * can start at an offset into the whole sequence or at a random point.
 */
using UnityEngine;

namespace CustomAnim
{
    public class LerpAnimList : MemoryManagement.Resource<LerpAnimList>, IAnim
    {
        [SerializeField] 
        private InternalLerpAnim _anim;

        [SerializeField] 
        private int _index;

        [SerializeField] 
        private AnimListData _list;

        [SerializeField] 
        private IAnimState _state;

        [SerializeField] 
        private ActionAnim _actions;
        
        private bool _toRemove;

        void IAnim.Actualize(float dt)
        {
            if (_state.isPaused)
            {
                return;
            }

            if (_state.isFinished)
            {
                if (_state.setAtEnd)
                {
                    SetAtEnd();
                }
                _toRemove = true;
                return;
            }

            // Only the first entry passes the list's OnStart. It fires once, when that entry's
            // timer leaves its delay.
            if (_index == 0)
            {
                _anim.Actualize(dt, _actions.OnStart);
            }
            else
            {
                _anim.Actualize(dt);
            }
            
            // Each finished entry is snapped to its end values before moving on, so the next entry
            // does not begin from a partly eased value.
            if (_anim.isEnd)
            {
                _anim.SetAtEnd();
                GoNext();
            }
        }

        void IAnim.OnRemove()
        {
            _state.OnFinish();
            Release();
            _actions.Release();
            // Fires the current entry's end callbacks through the internal anim when doOnEnd is
            // set, then the list-level OnEnd.
            _anim.OnRemove(_state.doOnEnd);

            if (_state.doOnEnd)
            {
                _actions.OnEnd();
            }
        }

        public bool toRemove
        {
            get { return _toRemove; }
        }

        /// <summary>
        /// The list must hold at least one entry, since the first one is loaded at once.
        /// </summary>
        public void Init(InternalLerpAnim anim, AnimListData list, IAnimState state, ActionAnim actions)
        {
            _index = 0;
            _anim = anim;
            _list = list;
            _state = state;
            _actions = actions;
            _toRemove = false;
            
            InitInternalAnim(_list[0]);
        }

        /// <summary>
        /// Wraps the time into one cycle of the sequence, then walks the entries until it reaches
        /// the one containing it. With entries of 1 and 2 seconds, 5.5 wraps to 2.5 and passes
        /// entry 0 (scanned 1), so entry 1 starts at 1.5.
        /// </summary>
        public void StartAtSpecificTime(float specificTime)
        {
            float toScan = 0f;

            _index = 0;
            // A zero or negative total forces time 0, which keeps the wrapping loop below from
            // never ending.
            if (_list.totalTime <= 0f) specificTime = 0f;
            while (specificTime > _list.totalTime)
            {
                specificTime -= _list.totalTime;
            }

            while (toScan + _list[_index].totalTime < specificTime)
            {
                toScan += _list[_index].totalTime;
                _index++;
            }
            
            InitInternalAnim(_list[_index]);
            _anim.StartAtSpecificTime(specificTime - toScan);
        }
        
        /// <summary>
        /// Random.Range with ints excludes the upper bound, so any entry can be chosen. The return
        /// value is the global time: the summed lengths of the entries before it plus the random
        /// offset inside it.
        /// </summary>
        public float RandomStart()
        {
            _index = Random.Range(0, _list.count);
            float toScan = 0f;

            for (int i = 0; i < _index; i++)
            {
                toScan += _list[i].totalTime;
            }
            
            InitInternalAnim(_list[_index]);
            
            return toScan + _anim.RandomStart();
        }

        private void InitInternalAnim(AnimData data)
        {
            _anim.Set(data);
        }

        /// <summary>
        /// Stepping past the last entry ends the whole list and marks the shared state finished.
        /// </summary>
        private void GoNext()
        {
            _index++;
            if (_index >= _list.count)
            {
                _toRemove = true;
                _state.OnFinish();
            }
            else
            {
                InitInternalAnim(_list[_index]);
            }
        }

        /// <summary>
        /// Reloads the last entry before snapping, so an outside finish leaves the values at the
        /// end of the whole sequence, not of the current entry.
        /// </summary>
        private void SetAtEnd()
        {
            InitInternalAnim(_list[_list.count-1]);
            _anim.SetAtEnd();
        }
    }
}
