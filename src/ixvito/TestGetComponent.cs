/*
 * Times component lookups in the editor, each repeated _testCount times through TimeExecution and
 * then logged. Left click measures a fresh GetComponent per pass, right click a lookup cached in
 * _ts, and Space FindObjectOfType. With _separateTests the first two run against _testCount
 * spawned objects, one lookup on each, instead of on this object.
 */
using UnityEngine;
using System.Collections.Generic;

using CustomTools;

namespace ixvito {
    public class TestGetComponent : MonoBehaviour
    {
		[SerializeField] private int _testCount;
		[SerializeField] private bool _separateTests;
		/// <summary>
		/// Set this in the inspector to destroy the spawned objects on the next Update, which then
		/// resets it to false.
		/// </summary>
		[SerializeField] private bool _clearList;
		[SerializeField] private bool _active;

		private TestGetComponent _ts;

		private List<TestGetComponent> _list = new List<TestGetComponent>();
		

		private void ClearList()
        {
			for(int i = 0; i < _list.Count; i++)
            {
				DestroyImmediate(_list[i].gameObject);
			}
			_list.Clear();
		}

		private void InitList()
        {
			// Rebuilds only when the count changed, so repeated clicks reuse the same objects.
			// Spawned components start with _active false, so their own Update does nothing.
			if(_list.Count != _testCount)
            {
				ClearList();
				for(int i = 0; i < _testCount; i++)
				{
					var go = new GameObject();
					_list.Add(go.AddComponent<TestGetComponent>());
				}
			}
		}

		void Update()
        {
			if(!_active) return;

			if(_clearList)
            {
				ClearList();
				_clearList = false;
			}

			if(Input.GetMouseButtonUp(0))
            {
				if (_separateTests) InitList();
				double s = TimeExecution.MeasureFunction(GetComp);
				Debug.Log(" GetComponent<TestGetComponent>() : " + s);
			}
			if(Input.GetMouseButtonUp(1))
			{
				if (_separateTests) InitList();
				double s = TimeExecution.MeasureFunction(GetCompTest);
				Debug.Log(" Base : " + s);
			}
			if (Input.GetKeyUp(KeyCode.Space))
			{
				double s = TimeExecution.MeasureFunction(FindObject);
				Debug.Log(" FIND OBJECT : " + s);
			}
		}

        public void GetComp()
        {
			if(_separateTests)
            {
				for(int i = 0; i < _list.Count; i++)
                {
					_list[i]._ts = _list[i].GetComponent<TestGetComponent>();
				}
			}
			else
            {
				for (int i = 0; i < _testCount; i++)
				{
					var ts = GetComponent<TestGetComponent>();
				}
			}
		}

		public void FindObject()
        {
			for (int i = 0; i < _testCount; i++)
			{
				var ts = FindObjectOfType<TestGetComponent>();
			}
		}

		public void GetCompTest()
        {
			if(_separateTests)
            {
				for(int i = 0; i < _list.Count; i++)
                {
					// Only the first pass looks the component up. Later passes find _ts set and do
					// a bare assignment, which is the cached cost being measured.
					if(_list[i]._ts == null) _list[i]._ts = _list[i].GetComponent<TestGetComponent>();
					else
                    {
						var ts = this;
					}
				}
			}
			else
            {
				for (int i = 0; i < _testCount; i++)
				{
					if (_ts == null) _ts = GetComponent<TestGetComponent>();
					else
					{
						var ts = this;
					}
				}
			}
		}
	}
}
