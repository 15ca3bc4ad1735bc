/*
 * Produces an uppercase pack label from a translated template. A callback on a pack call list
 * keeps it current. Unlike the level labels, the stored number is PackIndex as given, with no +1.
 */
namespace ixvito
{
    using System;
    using CustomTools;
    using UnityEngine;

    [Serializable]
    public class PackInfoAnim
    {
        [SerializeField]
        private int _packInfo;
        [SerializeField]
        private TranslatedString _template;

        private Callback<DPack> _packCallback;

        public string text
        {
            get
            {
                // For example, a template "Pack %1$d" with a stored value of 2 gives "PACK 2".
                return _template.str.Replace("%1$d", _packInfo.ToString()).ToUpper();
            }
        }

        public int index
        {
            get
            {
                return _packInfo;
            }
        }

        /// <summary>
        /// Every call adds one more callback, so it is meant to be called once per list.
        /// </summary>
        public void Init(IPublicCallList<DPack> callList)
        {
            _packCallback = new Callback<DPack>(SetPack);
            callList.Add(_packCallback);
        }

        private void SetPack(DPack pack)
        {
            _packInfo = pack.PackIndex;
        }
    }
}
