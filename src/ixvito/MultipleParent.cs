/*
 * Moves this object between named parents listed in the inspector. The serialized list becomes a
 * name-to-transform dictionary once, on Awake or on the first Set, whichever comes first. Set then
 * reparents the object and keeps its world pose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ixvito
{
	public class MultipleParent : MonoBehaviour
	{
		[Serializable]
		private class Parent
		{
            public string name
            {
                get
                {
                    return this._name;
                }
            }

            public Transform transform
            {
                get
                {
                    return this._transform;
                }
            }

            [SerializeField]
            private string _name;

			[SerializeField]
			private Transform _transform;
		}

        private void Awake()
        {
            this.BuildMapIfNecessary();
		}

		private void BuildMapIfNecessary()
		{
            // A non-null map means the list has already been used up. Rebuilding after the Clear
            // below would produce an empty map.
            if(_parentMap != null)
            {
                return;
            }
            _parentMap = new Dictionary<string, Transform>();
            for (int i = 0; i < _parent.Count; i++)
            {
                // Dictionary.Add throws on a duplicate key, so every entry's name must be unique.
                this._parentMap.Add(this._parent[i].name, this._parent[i].transform);
            }
            this._parent.Clear();
        }

        public void Set(string name, bool positionOnParent = true)
        {
            this.BuildMapIfNecessary();
            // The indexer throws KeyNotFoundException for a name that was not listed.
            Transform parent = this._parentMap[name];
            // Passing true keeps the world position, rotation and scale. The object only lands on
            // the parent's origin when positionOnParent resets localPosition.
            base.transform.SetParent(parent, true);
            if (positionOnParent)
            {
                base.transform.localPosition = Vector3.zero;
            }
        }
        private Dictionary<string, Transform> _parentMap;
        [SerializeField]
        private List<MultipleParent.Parent> _parent = new List<MultipleParent.Parent>();
    }
}
