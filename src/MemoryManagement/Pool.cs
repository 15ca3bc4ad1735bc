/*
 * Pool of plain resources made by a factory. It starts with size items and grows by expand items
 * whenever none is free. Each item learns its slot and this pool through InitResource; taking one
 * marks it used, and ReleaseResource makes it free again.
 */
using System;
using System.Collections.Generic;

namespace MemoryManagement
{
	public class Pool<T> where T : IResource<T>
	{
		private Func<T> _make;
		private int _expand;
		private int _size;
		private Stack<T> _free = new Stack<T>();

		public int size
		{
			get { return _size; }
		}

		public Pool(Func<T> make, int size, int expand)
		{
			_make = make;
			_expand = expand;
			Expand(size);
		}

		public T GetFreeResource()
		{
			if (_free.Count == 0)
			{
				Expand(_expand);
			}
			T resource = _free.Pop();
			resource.used = true;
			return resource;
		}

		public void ReleaseResource(IResource<T> resource)
		{
			if (resource.used)
			{
				resource.used = false;
				_free.Push((T)resource);
			}
		}

		private void Expand(int count)
		{
			for (int i = 0; i < count; i++)
			{
				T resource = _make();
				resource.InitResource(_size++, this);
				_free.Push(resource);
			}
		}
	}
}
