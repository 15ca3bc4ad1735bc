/*
 * Marks where an ad slot sits on a screen and which entry of PluginScript.listAds it shows.
 */
using UnityEngine;

public class AdsSprite : MonoBehaviour
{
    [SerializeField]
    private int _indexPubPluginScript;

    public int indexPubPluginScript => _indexPubPluginScript;
}
