/*
 * Ordered, indexable list of mecanic entries stored as an asset, where the entry order is the
 * order in which their bubbles are placed. Clear and Add change the list object itself, so every
 * world holding the same MecanicList sees the change.
 */
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    //This class is a list of generation mecanics
    //The final form is thanks to the World
    public class MecanicList : ScriptableObject
    {
        [SerializeField, InfoBox("The order will determine the order of placing mecanics")]
        private List<MecanicEntry> _entries = new List<MecanicEntry>();

        public int Count => _entries.Count;

        public MecanicEntry this[int i]
        {
            get
            {
                return _entries[i];
            }
        }

        public void Clear()
        {
            _entries.Clear();
        }

        public void Add(MecanicEntry entry)
        {
            _entries.Add(entry);
        }
    }
}
