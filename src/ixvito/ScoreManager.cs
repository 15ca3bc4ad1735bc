/*
 * Keeps the level score. It starts at zero on each level and grows by a combo-dependent amount on
 * each combo blast. Start builds the callbacks and then subscribes them to ComboManager and
 * GameLevel. Each blast broadcasts the new total, then the points just added with the blast
 * position.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class ScoreManager : MonoSingleton<ScoreManager>
    {
        // Instance
        [SerializeField, UnityReadOnly] int _score;
        public int score { get { return _score; } }

        // Events
        CallbackList<int> _onScore = new CallbackList<int>();
        public IPublicCallList<int> onScore { get { return _onScore; } }
        CallbackList<int, Vector2> _onScoreBlast = new CallbackList<int, Vector2>();
        public IPublicCallList<int, Vector2> onScoreBlast { get { return _onScoreBlast; } }
        private Callback<int> _onComboCallback;
        private Callback<Vector2> _onComboBlast;
        private Callback<DLevel> _onLevelCallback;

        [SerializeField] int _blastPoint = 10;

        void Start()
        {
            Init();
            Register();
        }

        void Init()
        {
            _onComboCallback = new Callback<int>(OnCombo);
            _onComboBlast = new Callback<Vector2>(OnComboBlast);
            _onLevelCallback = new Callback<DLevel>((DLevel dl) => { ResetScore(); });
        }

        void Register()
        {
            ComboManager.instance.onCombo.Add(_onComboCallback);
            ComboManager.instance.onComboBlast.Add(_onComboBlast);
            GameLevel.instance.onLevel.Add(_onLevelCallback);
        }

        void OnCombo(int combo)
        {

        }

        /// <summary>
        /// Reads the combo count from ComboManager at blast time instead of receiving it as an
        /// argument.
        /// </summary>
        void OnComboBlast(Vector2 position)
        {
            int combo = ComboManager.instance.combo;
            int addedScore = ComputeAddScore(combo);

            _score += addedScore;
            _onScore.Call(_score);

            _onScoreBlast.Call(addedScore, position);
        }

        /// <summary>
        /// Integer maths reduces this to _blastPoint + combo - 1 for a non-zero _blastPoint; zero
        /// would throw on division. Example: 10 points at combo 3 gives 10 + 20 / 10 = 12.
        /// </summary>
        int ComputeAddScore(int combo)
        {
            return _blastPoint + _blastPoint * (combo - 1) / _blastPoint;
        }

        /// <summary>
        /// Adds the same increment for a positive combo and resets to zero otherwise, then
        /// broadcasts the total.
        /// </summary>
        void ComputeScore(int combo)
        {
            if (combo > 0)
            {
                _score += _blastPoint + (_blastPoint * (combo - 1) / _blastPoint);
            }
            else
            {
                _score = 0;
            }

            _onScore.Call(_score);
        }

        void ResetScore()
        {
            _score = 0;
            _onScore.Call(_score);
        }
    }
}
