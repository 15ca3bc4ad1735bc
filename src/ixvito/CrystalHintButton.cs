/*
 * Each time it is enabled, shows the hint's crystal price and picks the enabled sprite only if the
 * wallet holds at least that many crystals; for example, a price of 3 with 2 crystals shows the
 * disabled sprite.
 */
using CustomTools;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    public class CrystalHintButton : MonoBehaviour
    {
        [SerializeField]
        private Image _background;

        [SerializeField]
        private Text _count;

        [SerializeField]
        private Sprite _enableSprite;

        [SerializeField]
        private Sprite _disableSprite;

        private void OnEnable()
        {
            int count = Hint.instance.crystalCost;
            _count.text = count.ToString();
            _background.sprite = Wallet.instance.crystals >= count ? _enableSprite : _disableSprite;
        }
    }
}
