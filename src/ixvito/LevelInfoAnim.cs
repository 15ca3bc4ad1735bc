/*
 * Produces an uppercase level label from a translated template. A callback registered on a level
 * call list keeps it current by storing a 1-based number, so level index 0 is shown as 1.
 */
namespace ixvito
{
    using System;
    using CustomTools;
    using UnityEngine;

    [Serializable]
    public class LevelInfoAnim
    {
        [SerializeField]
        private int _levelInfo;
        [SerializeField]
        private TranslatedString _template;
        
        private Callback<DLevel> _levelCallback;

        public string text
        {
            get
            {
                // Substitutes the token "%1s". For example, a template "Level %1s" with a stored
                // value of 3 gives "LEVEL 3".
                return _template.str.Replace("%1s", _levelInfo.ToString()).ToUpper();
            }
        }

        public int index
        {
            get
            {
                return _levelInfo;
            }
        }
  
        /// <summary>
        /// Every call adds one more callback to the list, so it is meant to be called once per
        /// list.
        /// </summary>
        public void Init(IPublicCallList<DLevel> callList)
        {
            _levelCallback = new Callback<DLevel>(SetLevel);
            callList.Add(_levelCallback);
        }

        private void SetLevel(DLevel level)
        {
            _levelInfo = level.LevelIndex + 1;
        }
    }
}
