/*
 * Holds designer-set difficulty weights as a ScriptableObject and sums them for a bubble of a
 * given type, state and life count. Init turns the serialized lists into dictionaries. It must run
 * before GetDifficulty, which indexes those dictionaries directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ixvito {
    public class DifficultySpecs : ScriptableObject {
        [SerializeField] private float _voidCaseDifficulty = 0;
        [SerializeField] private List<float> _difficultyForTouchCount = new List<float>();
        [SerializeField] private List<BubbleDifficulty> _bubbleDifficulties = new List<BubbleDifficulty>();
        [SerializeField] private List<StateDifficulty> _stateDifficulties = new List<StateDifficulty>();
        
        private Dictionary<EBubbleType, BubbleDifficulty> _bubbleToDifficulty = new Dictionary<EBubbleType, BubbleDifficulty>();
        private Dictionary<EBubbleStateType, float> _stateToDifficulty = new Dictionary<EBubbleStateType, float>();

        public float voidCaseDifficulty => _voidCaseDifficulty;

        public void Init() {
            _bubbleToDifficulty.Clear();
            for (int i = 0; i < _bubbleDifficulties.Count; i++) {
                for (int j = 0; j < _bubbleDifficulties[i].Types.Count; j++) {
                    // A type listed in two entries makes Dictionary.Add throw, so each type maps
                    // to exactly one entry.
                    _bubbleToDifficulty.Add(_bubbleDifficulties[i].Types[j], _bubbleDifficulties[i]);
                }
            }
            _stateToDifficulty.Clear();
            for (int i = 0; i < _stateDifficulties.Count; i++) {
                _stateToDifficulty.Add(_stateDifficulties[i].State, _stateDifficulties[i].DifficultyBonus);
            }
        }

        public float GetDifficulty(EBubbleType type, EBubbleStateType state, int life) {
            // Lives are 1-based: life 1 reads index 0, and life must be at least 1.
            life -= 1;
            float diffFromLife = 0;
            var bubbleDiff = _bubbleToDifficulty[type];
            // Lives past the end of the list add no bonus. Example: with Difficulty 2, state bonus
            // 0.5 and DifficultyByLifes [0, 1, 3], life 3 gives 2 + 0.5 + 3 = 5.5, while life 5
            // gives 2.5.
            if(life < bubbleDiff.DifficultyByLifes.Count) {
                diffFromLife = bubbleDiff.DifficultyByLifes[life];
            }
            return _bubbleToDifficulty[type].Difficulty + _stateToDifficulty[state] + diffFromLife;
        }

        public float GetTouchDifficulty(int touches) {
            // Touch counts are 1-based too: one touch reads index 0, and counts beyond the list
            // throw.
            return _difficultyForTouchCount[touches - 1];
        }

        [Serializable]
        private class BubbleDifficulty {
            public float Difficulty;
            public List<EBubbleType> Types = new List<EBubbleType>();
            public List<float> DifficultyByLifes = new List<float>();
        }

        [Serializable]
        private class StateDifficulty {
            public float DifficultyBonus;
            public EBubbleStateType State;
        }
    }
}
