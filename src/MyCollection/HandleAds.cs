/*
 * Hides every AdsSprite object, including inactive ones, which Resources.FindObjectsOfTypeAll also
 * returns. It asks PluginScript to hide each object's ad slot, then clears the pub flag.
 */
using UnityEngine;

namespace MyCollection
{
    public static class HandleAds
    {
        public static void DisableAds()
        {
            AdsSprite[] adsToDelete = Resources.FindObjectsOfTypeAll<AdsSprite>();
            for (int i = 0; i < adsToDelete.Length; i++)
            {
                adsToDelete[i].gameObject.SetActive(false);
                PluginScript.Instance.hidePub(adsToDelete[i].indexPubPluginScript);
            }
            PluginScript.Instance.pub = false;
        }
    }
}
