/*
 * A product sold in the game. PluginScript fills price from the store and paid from each
 * transaction; onchange tells listeners when paid changes.
 */
using System;

namespace PluginProps
{
    [Serializable]
    public class InApp
    {
        public string identifier;
        public string price;

        [NonSerialized]
        private bool _paid;

        public event Action<bool> onchange = delegate (bool b) { };

        public bool paid
        {
            get { return _paid; }
            set
            {
                if (_paid == value) return;
                _paid = value;
                onchange(value);
            }
        }
    }
}
