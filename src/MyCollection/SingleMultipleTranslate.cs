/*
 * Fills a UI Text with a translated sentence, picking the singular or plural phrase from a value
 * the subclass supplies, and refreshes each time the component is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyCollection
{
    public abstract class SingleMultipleTranslate : MonoBehaviour {

        #region exposed vars
        
        [SerializeField] private bool _upper;
        [SerializeField] private Text _text;

        [SerializeField] private TranslatedString _sentenceTemplate;
        [SerializeField] private TranslatedString _singleValue;
        [SerializeField] private TranslatedString _multipleValues;

        #endregion

        #region properties

        protected abstract int value { get; }

        #endregion

        #region private

        private void Refresh()
        {
            // Only values above 1 use the plural, so 0, 1 and negative values all take the
            // singular phrase.
            TranslatedString string2Treat = value > 1 ? _multipleValues : _singleValue;
            // For value 3, "%1$d" in the plural phrase becomes "3", then that phrase replaces
            // "%1s" in the template; uppercasing is applied afterwards.
            string sentence = _sentenceTemplate.str.Replace("%1s", string2Treat.str.Replace("%1$d", value.ToString()));
            if (_upper)
            {
                sentence = sentence.ToUpper();
            }
            _text.text = sentence;
        }

        #endregion

        #region API

        private void OnEnable()
        {
            Refresh();
        }
        #endregion
    }
}
