/*
 * Times Transform.SetSiblingIndex. Awake fills _parent with _hierarchyCount copies of _model. Each
 * left click then applies _opCount random sibling indices to _model's transform and logs the time.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomTools;


namespace ixvito {

    public class TestSiblingIndex : MonoBehaviour
    {

		[SerializeField] private int _opCount;
		[SerializeField] private Transform _parent;
		[SerializeField] private int _hierarchyCount;
		[SerializeField] private GameObject _model;

		void Awake()
        {
			Init();
		}

		void Init()
        {
			for(int i = 0; i < _hierarchyCount; i++)
            {
				var go = Instantiate(_model);
				go.transform.parent = _parent;
			}
		}

		void Update()
        {
			if(Input.GetMouseButtonUp(0))
            {
				// The indices are drawn before timing starts, so only the SetSiblingIndex loop is
				// measured. Random.Range with ints excludes its maximum, giving 0 to
				// _hierarchyCount-1.
				var rand = GetRandIndices();
				double s = TimeExecution.MeasureFunction(() => { ChangeSiblingIndex(rand); } );
				Debug.Log(" ChangeSiblingIndex() : " + s);
			}
        }

		private List<int> GetRandIndices()
        {
			var list = new List<int>();
			for(int i = 0; i < _opCount; i++)
            {
				list.Add(UnityEngine.Random.Range(0, _hierarchyCount));
            }
			return list;
        }

		public void ChangeSiblingIndex(List<int> rand)
        {
			for(int i = 0; i < rand.Count; i++)
            {
				_model.transform.SetSiblingIndex(rand[i]);
            }
        }
    }
}
