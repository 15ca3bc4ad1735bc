/*
 * Byte-level helpers for building binary data. ByteWriter appends bytes into a growing array and
 * hands it to ByteHelper to write to disk. WriteByteArray copies one array into another at an
 * offset.
 */
using UnityEngine;

using System.IO;

namespace CustomTools
{
	public static class ByteHelper
    {
		/// <summary> Write one array of byte on another one
		/// Return the size of the source byte array
		/// </summary>
		public static int WriteByteArray(byte[] toWrite, byte[] target, int startIndex)
        {
			for(int i = 0; i < toWrite.Length; i++)
            {
				target[startIndex + i] = toWrite[i];
            }
			// Returning the length lets a caller advance its write offset. The target must already
			// have room past startIndex, or the copy throws.
			return toWrite.Length;
        }

		public static bool ByteArrayToFile(string fileName, byte[] byteArray, int size)
		{
			try
			{
				// FileMode.Create overwrites an existing file. Any exception is logged and
				// reported as false.
				using(var fs  = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
					fs.Write(byteArray, 0, size);
					return true;
				}
			}
			catch(System.Exception ex)
			{
				Debug.Log("Exception caught in process " + ex.Message);
				System.Console.WriteLine("Exception caught in process: {0}", ex);
				return false;
			}
		}
	}


	public class ByteWriter
    {
		private static int START_CAPACITY = 100;
		private static int INCREASE_CAPACITY = 50;

		private int _size;
		/// <summary>
		/// The array can be larger than _size; only the first _size bytes have been written.
		/// </summary>
		private byte[] _data;

		public int size { get { return _size; } }

		/// <summary>
		/// constructor
		/// </summary>
		public ByteWriter()
		{
			_size = 0;
			_data = new byte[START_CAPACITY];
		}
		
		/// <summary>
		/// We alloc only if it is beyond the capacity
		/// </summary>
		public void Add(byte b)
        {
			CheckSize(1);
			AddByte(b);

		}

		/// <summary>
		/// Add a table of byte
		/// </summary>
		public void Add(byte[] a)
        {
			CheckSize(a.Length);
			for(int i = 0; i < a.Length; i++)
            {
				AddByte(a[i]);
            }
        }

        public void WriteOnFile(string path)
        {
			ByteHelper.ByteArrayToFile(path, _data, _size);
        }

		private void AddByte(byte b)
        {
			_data[_size] = b;
			_size++;
		}

		private void CheckSize(int adding)
        {
			if(_size + adding > _data.Length)
            {
				// Growth is at least 50 bytes and always covers the request. Example: at size 98
				// with capacity 100, adding 5 grows the array to 150, while adding 80 at size 100
				// grows it by 80 to 180.
				var increase = adding >= INCREASE_CAPACITY ? adding : INCREASE_CAPACITY;
				Alloc(increase);
			}
        }

		private void Alloc(int size)
        {
			byte[] t = new byte[_data.Length + size];
			for(int i = 0; i < _data.Length; i++)
            {
				t[i] = _data[i];
            }
			_data = t;
        }
    }
}
