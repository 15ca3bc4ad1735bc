/*
 * An int player preference as a cloud value, stored as its four bytes (BitConverter order).
 */
using System;

namespace Cloud
{
    public class OverridablePlayerPref : OverridableData
    {
        private readonly PlayerPreference _pref;

        public OverridablePlayerPref(PlayerPreference pref)
        {
            _pref = pref;
        }

        public override byte[] bytes => BitConverter.GetBytes(_pref.val);

        public override void Override(byte[] data, int offset, int length)
        {
            _pref.val = BitConverter.ToInt32(data, offset);
        }
    }
}
