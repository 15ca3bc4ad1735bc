/*
 * The game's cloud save, kept in PluginScript's single cloud slot. Registered bags are written there
 * together whenever one of their values changes, and each bag merges what the cloud sends back by
 * its own rule.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cloud
{
    public static class I
    {
        private static readonly List<DataBag> _bags = new List<DataBag>();

        public static void Register(DataBag bag)
        {
            _bags.Add(bag);
            PluginScript.Instance.CloudData += bag.Merge;
            bag.register_onchange(Save);
        }

        // An empty save: a bag finds none of its keys in it, so nothing is merged back.
        public static void RemoveCloudData()
        {
            PluginScript.Instance.saveDataForCloud(new byte[0]);
        }

        private static void Save()
        {
            PluginScript.Instance.saveDataForCloud(_bags.SelectMany(bag => bag.ToBytes()).ToArray());
        }
    }
}
