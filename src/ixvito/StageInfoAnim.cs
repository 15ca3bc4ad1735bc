/*
 * Shows an uppercase level label in a text component. The label is rewritten each time the
 * registered level callback fires, using LevelIndex + 1. The text is built once per level change
 * and stored, and text reads it back from the component.
 */
namespace ixvito
{
    using System;
    using CustomTools;
    using UnityEngine;

    [Serializable]
    public class StageInfoAnim
    {
        [SerializeField]
        private CustomText _levelInfo;
        [SerializeField]
        private TranslatedString _template;

        private Callback<DLevel> _levelCallback;
        private int _levelNumber;

        public string text
        {
            get
            {
                return _levelInfo.text;
            }
        }

        public int index
        {
            get
            {
                return _levelNumber;
            }
        }

        /// <summary>
        /// Every call adds one more callback to the list.
        /// </summary>
        public void Init(IPublicCallList<DLevel> callList)
        {
            _levelCallback = new Callback<DLevel>(SetLevel);
            callList.Add(_levelCallback);
        }

        private void SetLevel(DLevel level)
        {
            _levelNumber = level.LevelIndex + 1;
            // For example, LevelIndex 4 with a template "Stage %1$d" gives "STAGE 5".
            _levelInfo.text = _template.str.Replace("%1$d", _levelNumber.ToString()).ToUpper();
        }

        public void Display(bool display)
        {
            _levelInfo.gameObject.SetActive(display);
        }
    }
}
