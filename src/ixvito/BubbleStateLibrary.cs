/*
 * Keeps one shared state object per bubble state type, plus serialized entries whose effect
 * resources can be loaded and unloaded. Init must run first: it builds the state list and sorts
 * the entries by state. Lookups then treat the enum value as an index into both lists. Loading,
 * unloading and effect lookup do anything only when the game specs report real time.
 */
using System;
using CustomTools;
using System.Collections.Generic;
using UnityEngine;
using MemoryManagement;

namespace ixvito
{
    public class BubbleStateLibrary : MonoSingleton<BubbleStateLibrary>
    {
        [SerializeField] List<StateEntry> _entries = new List<StateEntry>();

        List<IBubbleState> _states = new List<IBubbleState>();

        public void Init()
        {
            _states.Clear();

            // One state object is built per enum name, and the index is cast back to the enum, so
            // the enum values are assumed to run 0, 1, 2 and so on without gaps.
            int amount = Enum.GetNames(typeof(EBubbleStateType)).Length;

            for (int i = 0; i < amount; ++i)
            {
                _states.Add(ConstructState((EBubbleStateType)i));
            }

            // Sorting by state lets GetStateEffect index entries by enum value, which holds when
            // there is one entry per state starting at the first value.
            _entries.Sort((StateEntry x, StateEntry y) => { return x.state.CompareTo(y.state); });

            if (GameSpecs.instance.realTime)
            {
                for (int i = 0; i < _entries.Count; ++i)
                {
                    _entries[i].Init();
                }
            }
        }

        /// <summary>
        /// None and Frozen get their own classes; any other value falls back to an ENoneState.
        /// </summary>
        IBubbleState ConstructState(EBubbleStateType type)
        {
            switch (type)
            {
                case EBubbleStateType.None: return new ENoneState();
                case EBubbleStateType.Frozen: return new EFrozenState();
                default: return new ENoneState();
            }
        }

        /// <summary>
        /// Brings the loaded set to exactly the listed states: listed entries not yet loaded are
        /// loaded, loaded entries not listed are unloaded. Example: with Frozen listed, a loaded
        /// None entry is unloaded and an unloaded Frozen entry is loaded.
        /// </summary>
        public void Load(params EBubbleStateType[] states)
        {
            if (!GameSpecs.instance.realTime)
            {
                return;
            }

            for (int i = 0; i < _entries.Count; ++i)
            {
                bool toLoad = Array.Exists(states, (EBubbleStateType x) => { return x == _entries[i].state; });

                if (toLoad != _entries[i].loaded)
                {
                    if (_entries[i].loaded)
                    {
                        _entries[i].Unload();
                    }
                    else
                    {
                        _entries[i].Load();
                    }
                }
            }
        }

        public void LoadAll()
        {
            if (!GameSpecs.instance.realTime)
            {
                return;
            }

            for (int i = 0; i < _entries.Count; ++i)
            {
                if (!_entries[i].loaded)
                {
                    _entries[i].Load();
                }
            }
        }

        /// <summary>
        /// Out-of-range values fall back to the state at index 0.
        /// </summary>
        public IBubbleState GetState(EBubbleStateType state, bool realtime)
        {
            int index = (int)state;

            if (index >= _states.Count)
            {
                index = 0;
            }

            return _states[index];
        }

        /// <summary>
        /// Returns null when the entry index is out of range or the entry has no effect pool;
        /// otherwise takes a free effect from that pool.
        /// </summary>
        public StateEffect GetStateEffect(EBubbleStateType state)
        {
            int index = (int)state;

            if (index >= _entries.Count)
            {
                return null;
            }

            UnityPool pool = _entries[(int)state].stateEffectPool;

            if (pool == null)
            {
                return null;
            }

            return (StateEffect)_entries[(int)state].stateEffectPool.GetFreeResource();
        }
    }
}
