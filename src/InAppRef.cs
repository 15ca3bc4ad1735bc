/*
 * Names one product of PluginScript.listInApp by its identifier (in any case), and buys it.
 */
using System;
using UnityEngine;

[Serializable]
public class InAppRef
{
    [SerializeField]
    private string _identifier;

    public PluginProps.InApp prop
    {
        get { return PluginScript.Instance.listInApp.Find(x => x.identifier.ToLower() == _identifier.ToLower()); }
    }

    public bool paid => prop.paid;

    public void BuyFeature(string developerPayload)
    {
        PluginScript.Instance.BuyFeature(_identifier, developerPayload);
    }
}
