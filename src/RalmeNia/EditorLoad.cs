/*
 * Runs queued iterator jobs a slice at a time on each Update, also in edit mode through
 * ExecuteInEditMode. Add calls the factory at once to create the enumerator and wraps it in a
 * Method. Each frame, ExecuteMethods splits _timePerFrame evenly across the jobs. Each job calls
 * MoveNext until its share of time is used up or it finishes. Finished jobs run their onEnd
 * callback and are removed after the pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RalmeNia
{
    using UnityEngine;

    [ExecuteInEditMode]
    public class EditorLoad : MonoBehaviour
    {
        #region SINGLETON PATTERN

        private static EditorLoad _instance = null;

        [SerializeField] private int _methodCount;
        [SerializeField] private float _timePerFrame = 0.15f;

        private List<Method> _methods = new List<Method>();

        public static EditorLoad instance
        {
            get
            {
                if (_instance == null)
                {
                    // Reuses an instance already in the scene; otherwise creates a new GameObject
                    // to host one.
                    _instance = FindObjectOfType<EditorLoad>();
                    if (_instance == null)
                    {
                        GameObject go = new GameObject("EditorLoad");
                        _instance = go.AddComponent<EditorLoad>();
                    }
                }

                return _instance;
            }
        }

        #endregion

        private class Method
        {
            public IEnumerator<bool> method;
            public Action onEnd;

            public Method(Func<IEnumerator<bool>> m, Action onEnd)
            {
                method = m();
                this.onEnd = onEnd;
            }

            /// <summary>
            /// Execute the method until maxTime
            /// </summary>
            /// <param name="maxTime"></param>
            /// <returns>true if not done yet</returns>
            public bool Execute(float maxTime)
            {
                float elapsedTime = 0;

                bool hasNext = true;
                Stopwatch sw = Stopwatch.StartNew();
                // The time check comes after each step, so at least one step always runs and one
                // long step can overrun the budget; the yielded bool is ignored and only
                // MoveNext's result counts.
                while (elapsedTime < maxTime && hasNext)
                {
                    // The stopwatch keeps adding across Start and Stop, so elapsedTime is the
                    // total time spent inside MoveNext.
                    sw.Start();
                    hasNext = method.MoveNext();
                    sw.Stop();

                    elapsedTime = (float)sw.Elapsed.TotalSeconds;
                }

                if (!hasNext && onEnd != null)
                {
                    onEnd();
                }

                return hasNext;
            }
        }

        public void Add(Func<IEnumerator<bool>> m, Action onEnd = null)
        {
            _methods.Add(new Method(m, onEnd));
        }

        public void Update()
        {
            ExecuteMethods();
        }

        private void ExecuteMethods()
        {
            if (_methods.Count == 0)
            {
                return;
            }

            // With the default 0.15 seconds and three jobs, each gets 0.05 seconds this frame.
            float maxTime = _timePerFrame / _methods.Count;
            List<int> indexToDelete = new List<int>();

            _methodCount = _methods.Count;

            for (int i = 0; i < _methods.Count; i++)
            {
                if (!_methods[i].Execute(maxTime))
                {
                    indexToDelete.Add(i);
                }
            }

            // Removing from the highest index down keeps the earlier stored indexes valid.
            for (int i = indexToDelete.Count - 1; i >= 0; i--)
            {
                _methods.RemoveAt(indexToDelete[i]);
            }
        }
    }
}
