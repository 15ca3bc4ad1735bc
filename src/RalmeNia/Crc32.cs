/*
 * Computes standard CRC-32 checksums (reflected polynomial 0xEDB88320, all-ones start and final
 * XOR) over UTF-8 strings, byte arrays or whole files, using a 256-entry table built once when the
 * type initialises.
 */
using System.IO;
using System.Text;

namespace RalmeNia
{
	public static class Crc32
	{
		private static uint[] _Table = Init();
		
		private static uint[] Init()
		{
			uint poly = 0xedb88320;
			uint[] table = new uint[256];
			
			for (int i = 0; i<256; ++i)
			{
				uint temp = (uint)i;
				
				for (int j =8; j>0; --j)
				{
					if((temp &1) ==1)
					{
						temp = ((temp >> 1) ^ poly);
					}
					else
					{
						temp >>= 1;
					}
				}
				table[i] = temp;
			}
			
			return table;
		} 
		private static uint CalculateHash(byte[] buffer, int start, int size)
		{
			uint crc32 = uint.MaxValue;

			// The loop runs size - start times from index start, so size acts as an end index; the
			// callers always pass start 0.
			for (int i = (size - start), j = start; i>0; --i, ++j)
			{
				byte index = (byte)((crc32 & 0xff) ^ buffer[j]);
				crc32 = ((crc32 >> 8) ^ _Table[index]);
			}
			// An empty buffer returns 0, since the all-ones start value is XORed away unchanged.
			return(crc32 ^ uint.MaxValue);
		}

		public static uint ComputeString(string pData)
		{
			return(ComputeBytes(Encoding.UTF8.GetBytes(pData)));
		}

		public static uint ComputeBytes(byte[] pData)
		{
			if (pData == null)
			{
				// Null input returns 0, the same result as empty input.
				return 0;
			}

			return CalculateHash(pData, 0, pData.Length);
		}

		
		public static uint ComputeFile(string pFileName)
		{
			if (pFileName == null)
			{
				return(0);
			}

			// A missing or empty file also yields 0, because data stays null.
			if (File.Exists(pFileName) == false)
			{
				return(0);
			}

			byte[] data = null;

			using (FileStream fich = new FileStream(pFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				int size = (int)fich.Length;
				
				if (size > 0)
				{
					int seekpos = 0;
	
					data = new byte[size];
					
					// Read may return fewer bytes than asked, so the loop keeps reading until the
					// buffer is full or no more bytes come.
					while (size > 0)
					{
						int readbytes = fich.Read(data, seekpos, size);
						
						if (readbytes <= 0)
						{
							break;
						}
	
						seekpos += readbytes;
						size -= readbytes;
					}
				}
			}
			
			return(ComputeBytes(data));
		}
	}
}
