/*
 * Counts a combo from game events and publishes it. A bubble touch restarts the count at 1, each
 * blast reported by TokenArray adds one, and a new level resets it to 0. Start builds the callback
 * objects before registering them with those event sources. For example, a touch followed by two
 * blasts publishes 1, 2 and 3 through onCombo, each paired with the bubble's center through
 * onComboBlast.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class ComboManager : MonoSingleton<ComboManager>
    {
        [SerializeField, UnityReadOnly] private int _combo;
        public int combo { get { return _combo; } }

        private Callback<IBubble> _onBlastCallback;
        private Callback<IBubble> _onTouchCallback;
        private Callback<DLevel> _onLevelCallback;

        private CallbackList<Vector2> _onComboBlast = new CallbackList<Vector2>();
        public IPublicCallList<Vector2> onComboBlast { get { return _onComboBlast; } }

        private CallbackList<int> _onCombo = new CallbackList<int>();
        public IPublicCallList<int> onCombo { get { return _onCombo; } }

        private void Start()
        {
            Init();
            Register();
        }

        private void Init()
        {
            _onBlastCallback = new Callback<IBubble>(OnBlast);
            _onTouchCallback = new Callback<IBubble>(OnTouchChange);
            _onLevelCallback = new Callback<DLevel>((dl) => { OnLevelChange(); });

            _combo = 0;
        }

        private void Register()
        {
            TokenArray.instance.onBlast.Add(_onBlastCallback);
            InputManager.instance.onBubble.Add(_onTouchCallback);
            GameLevel.instance.onLevel.Add(_onLevelCallback);
        }

        private void OnBlast(IBubble bubble)
        {
            _combo++;

            _onCombo.Call(_combo);
            _onComboBlast.Call(bubble.center);
        }

        private void OnTouchChange(IBubble bubble)
        {
            _combo = 1;

            _onCombo.Call(_combo);
            _onComboBlast.Call(bubble.center);
        }

        /// <summary>
        /// A level change publishes only the count and no position, since no bubble is passed in.
        /// </summary>
        private void OnLevelChange()
        {
            _combo = 0;

            _onCombo.Call(_combo);
        }
    }
}
