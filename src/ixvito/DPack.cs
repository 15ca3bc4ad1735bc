/*
 * Holds a named, indexed pack of levels plus the bubble types and states those levels use, and
 * reads or writes the whole pack as bytes in a layout picked by Version. Version must be set
 * before calling Load or Write. Each layout has a header (level count, then in later versions the
 * name or pack index and the type and state lists), followed by each level handled by DLevel with
 * the same version number. Writers rebuild Types and States from the levels before writing.
 * Readers replace Levels and give each level the pack's index and its position.
 */
using System.IO;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace ixvito
{
	[Serializable]
	public class DPack
	{
		public int Version = 0;
		public string Name = string.Empty;

		public int PackIndex = 0;
		public List<DLevel> Levels = new List<DLevel>();
		public EBubbleType[] Types = new EBubbleType[0];
		public EBubbleStateType[] States = new EBubbleStateType[0];

		public DPack( )
		{
		}

		/// <summary>
		/// Reads the asset's bytes using the layout chosen by the current Version.
		/// </summary>
		public void Load(UnityEngine.TextAsset asset)
		{
			Levels = new List<DLevel>();
			ByteStreamReader b = new ByteStreamReader(asset.bytes);
			Load(b);
		}

		/// <summary>
		/// Deep copy: every level goes through the DLevel copy constructor, and both arrays are
		/// copied into new arrays.
		/// </summary>
		public DPack Clone()
		{
			DPack copy = new DPack();
			copy.Version = Version;
			copy.Name = Name;
			copy.PackIndex = PackIndex;
			copy.Levels = new List<DLevel>();
			for(int i = 0 ; i < Levels.Count ; i++)
			{
				DLevel lv = new DLevel(Levels[i]);
				copy.Levels.Add(lv);
			}
			copy.Types = new EBubbleType[Types.Length];
			Array.Copy(Types, copy.Types, Types.Length);
			copy.States = new EBubbleStateType[States.Length];
			Array.Copy(States, copy.States, States.Length);

			return copy;
		}

		/// <summary>
		/// Uses the dictionary as a set to collect each distinct bubble type across all levels. The
		/// array order follows the dictionary's key enumeration, and a pack with no bubbles gives
		/// an empty array.
		/// </summary>
		private void FindAllTypesInLevels()
		{
			Dictionary<EBubbleType, byte> tmp = new Dictionary<EBubbleType, byte>();
			for(int i = 0 ; i < Levels.Count ; i++)
			{
				var lst = Levels[i].Bubbles;
				for(int j = 0 ; j < lst.Count ; j++)
				{
					var t = lst[j].Type;
					if(!tmp.ContainsKey(t))
						tmp.Add(t, 0x00);
				}
			}

			Types = new EBubbleType[tmp.Count];

			int n = 0;
			foreach(var k in tmp.Keys)
			{
				Types[n++] = k;
			}
		}

		/// <summary>
		/// Same as FindAllTypesInLevels, but collects the distinct bubble states.
		/// </summary>
		private void FindAllStatesInLevels()
		{
			Dictionary<EBubbleStateType, byte> tmp = new Dictionary<EBubbleStateType, byte>();
			for(int i = 0 ; i < Levels.Count ; i++)
			{
				var lst = Levels[i].Bubbles;
				for(int j = 0 ; j < lst.Count ; j++)
				{
					var s = lst[j].State;
					if(!tmp.ContainsKey(s))
						tmp.Add(s, 0x00);
				}
			}

			States = new EBubbleStateType[tmp.Count];

			int n = 0;
			foreach(var k in tmp.Keys)
			{
				States[n++] = k;
			}
		}
		
		/// <summary>
		/// Versions 0 to 2 share one pack header, and any version above 7 is read as version 7. The
		/// version is also passed down to each level, so level layouts change within that shared
		/// header.
		/// </summary>
		public void Load(ByteStreamReader b)
		{
			Levels = new List<DLevel>();

			switch(Version)
			{
				case 0: case 1: case 2: Load_0_(b); break;
				case 3: Load_3_(b); break;
				case 4: Load_4_(b); break;
				case 5: Load_5_(b); break;
				case 6: Load_6_(b); break;
				case 7: Load_7_(b); break;
					
				default: Load_7_(b); break;
			}
		}

		public void Write(string path)
		{
			switch(Version)
			{
				case 0: case 1: case 2: Write_0_(path); break;
				case 3: Write_3_(path); break;
				case 4: Write_4_(path); break;
				case 5: Write_5_(path); break;
				case 6: Write_6_(path); break;
				case 7: Write_7_(path); break;
					
				default: Write_7_(path); break;
			}
		}
		
		/// <summary>
		/// Header is just a count byte. Levels are given a fixed 5 by 6 size here, which only level
		/// versions 0 and 1 use. A NullReferenceException on the first read is logged and rethrown.
		/// Name is built from PackIndex because this layout stores no name.
		/// </summary>
		private void Load_0_(ByteStreamReader b)
		{
			int cnt = 0;
			try
			{
				cnt = b.ReadByte();
			}
			catch(System.NullReferenceException)
			{
				Debug.LogWarning("No resource found at " + b);
				throw;
			}
			for(int i = 0 ; i < cnt ; i++)
			{
				DLevel lv = new DLevel();
				lv.PackIndex = PackIndex;
				lv.LevelIndex = i;
				lv.Load(b, 5, 6, Version);
				Levels.Add(lv);
			}
			
			Name = "Pack " + PackIndex;
		}

		[System.Obsolete("Use a newer version instead")]
		private void Write_0_(string path)
		{
			ByteStreamWriter b = new ByteStreamWriter();
			// The count is cast to a byte, so 256 levels would be written as 0.
			b.WriteByte((byte)Levels.Count);
			for(int i = 0 ; i < Levels.Count ; i++)
			{
				Levels[i].Write(b, Version);
			}
			
			// FileMode.Create replaces any existing file at path.
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				byte[] arr = b.ToArray();
				stream.Write(arr, 0, arr.Length);
			}
		}

		/// <summary>
		/// Adds a list of bubble types after the level count: a length byte, then one byte per
		/// type.
		/// </summary>
		private void Load_3_(ByteStreamReader b)
		{
			int cnt = 0;
			try
			{
				cnt = b.ReadByte();
			}
			catch(System.NullReferenceException)
			{
				Debug.LogWarning("No resource found at " + b);
				throw;
			}
			
			int tcnt = b.ReadByte();
			Types = new EBubbleType[tcnt];
			for(int i = 0 ; i < tcnt ; i++)
			{
				var t = (EBubbleType)(b.ReadByte());
				Types[i] = t;
			}
			
			for(int i = 0 ; i < cnt ; i++)
			{
				DLevel lv = new DLevel();
				lv.PackIndex = PackIndex;
				lv.LevelIndex = i;
				lv.Load(b, 5, 6, Version);
				Levels.Add(lv);
			}
			
			Name = "Pack " + PackIndex;
		}

		[System.Obsolete("Use a newer version instead")]
		private void Write_3_(string path)
		{
			// Types is rebuilt from the levels so the header matches what the levels contain.
			FindAllTypesInLevels();
			
			ByteStreamWriter b = new ByteStreamWriter();
			b.WriteByte((byte)Levels.Count);
			
			b.WriteByte((byte)Types.Length);
			for(int i = 0 ; i < Types.Length ; i++)
			{
				b.WriteByte((byte)Types[i]);
			}
			
			for(int i = 0 ; i < Levels.Count ; i++)
			{
				Levels[i].Write(b, Version);
			}
			
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				byte[] arr = b.ToArray();
				stream.Write(arr, 0, arr.Length);
			}
		}

		/// <summary>
		/// Adds a list of bubble states after the type list, in the same length-byte-then-values
		/// form.
		/// </summary>
		private void Load_4_(ByteStreamReader b)
		{
			int cnt = 0;
			try
			{
				cnt = b.ReadByte();
			}
			catch(System.NullReferenceException)
			{
				Debug.LogWarning("No resource found at " + b);
				throw;
			}
			
			int tcnt = b.ReadByte();
			Types = new EBubbleType[tcnt];
			for(int i = 0 ; i < tcnt ; i++)
			{
				var t = (EBubbleType)(b.ReadByte());
				Types[i] = t;
			}

			int scnt = b.ReadByte();
			States = new EBubbleStateType[scnt];
			for(int i = 0 ; i < scnt ; i++)
			{
				var s = (EBubbleStateType)(b.ReadByte());
				States[i] = s;
			}
			
			for(int i = 0 ; i < cnt ; i++)
			{
				DLevel lv = new DLevel();
				lv.PackIndex = PackIndex;
				lv.LevelIndex = i;
				lv.Load(b, 5, 6, Version);
				Levels.Add(lv);
			}
			
			Name = "Pack " + PackIndex;
		}

		private void Write_4_(string path)
		{
			FindAllTypesInLevels();
			FindAllStatesInLevels();
			
			ByteStreamWriter b = new ByteStreamWriter();
			b.WriteByte((byte)Levels.Count);
			
			b.WriteByte((byte)Types.Length);
			for(int i = 0 ; i < Types.Length ; i++)
			{
				b.WriteByte((byte)Types[i]);
			}
			
			b.WriteByte((byte)States.Length);
			for(int i = 0 ; i < States.Length ; i++)
			{
				b.WriteByte((byte)States[i]);
			}
			
			for(int i = 0 ; i < Levels.Count ; i++)
			{
				Levels[i].Write(b, Version);
			}
			
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				byte[] arr = b.ToArray();
				stream.Write(arr, 0, arr.Length);
			}
		}

		/// <summary>
		/// Stores the name after the level count as a length byte followed by the string. Name is
		/// read from the stream here, not built from PackIndex.
		/// </summary>
		private void Load_5_(ByteStreamReader b)
		{
			int cnt = 0;
			try
			{
				cnt = b.ReadByte();
			}
			catch(System.NullReferenceException)
			{
				Debug.LogWarning("No resource found at " + b);
				throw;
			}

			int name_size = b.ReadByte();
			Name = b.ReadString(name_size);

			int tcnt = b.ReadByte();
			Types = new EBubbleType[tcnt];
			for(int i = 0 ; i < tcnt ; i++)
			{
				var t = (EBubbleType)(b.ReadByte());
				Types[i] = t;
			}

			int scnt = b.ReadByte();
			States = new EBubbleStateType[scnt];
			for(int i = 0 ; i < scnt ; i++)
			{
				var s = (EBubbleStateType)(b.ReadByte());
				States[i] = s;
			}

			for(int i = 0 ; i < cnt ; i++)
			{
				DLevel lv = new DLevel();
				lv.PackIndex = PackIndex;
				lv.LevelIndex = i;
				lv.Load(b, 5, 6, Version);
				Levels.Add(lv);
			}
		}

		private void Write_5_(string path)
		{
			FindAllTypesInLevels();
			FindAllStatesInLevels();
			
			ByteStreamWriter b = new ByteStreamWriter();
			b.WriteByte((byte)Levels.Count);

			// The length byte is Name's character count, truncated to a byte.
			int name_size = Name.Length;
			b.WriteByte((byte)name_size);
			b.WriteString(Name);
			
			b.WriteByte((byte)Types.Length);
			for(int i = 0 ; i < Types.Length ; i++)
			{
				b.WriteByte((byte)Types[i]);
			}
			
			b.WriteByte((byte)States.Length);
			for(int i = 0 ; i < States.Length ; i++)
			{
				b.WriteByte((byte)States[i]);
			}
			
			for(int i = 0 ; i < Levels.Count ; i++)
			{
				Levels[i].Write(b, Version);
			}
			
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				byte[] arr = b.ToArray();
				stream.Write(arr, 0, arr.Length);
			}
		}

		/// <summary>
		/// The level count becomes an int instead of a byte, and the name is dropped. Name
		/// therefore keeps whatever value it had before this call.
		/// </summary>
		private void Load_6_(ByteStreamReader b)
		{
			int cnt = 0;
			try
			{
				cnt = b.ReadInt();
			}
			catch(System.NullReferenceException)
			{
				Debug.LogWarning("No resource found at " + b);
				throw;
			}

			int tcnt = b.ReadByte();
			Types = new EBubbleType[tcnt];
			for(int i = 0 ; i < tcnt ; i++)
			{
				var t = (EBubbleType)(b.ReadByte());
				Types[i] = t;
			}

			int scnt = b.ReadByte();
			States = new EBubbleStateType[scnt];
			for(int i = 0 ; i < scnt ; i++)
			{
				var s = (EBubbleStateType)(b.ReadByte());
				States[i] = s;
			}

			for(int i = 0 ; i < cnt ; i++)
			{
				DLevel lv = new DLevel();
				lv.PackIndex = PackIndex;
				lv.LevelIndex = i;
				lv.Load(b, 5, 6, Version);
				Levels.Add(lv);
			}
		}

		private void Write_6_(string path)
		{
			FindAllTypesInLevels();
			FindAllStatesInLevels();
			
			ByteStreamWriter b = new ByteStreamWriter();
			b.WriteInt(Levels.Count);
			
			b.WriteByte((byte)Types.Length);
			for(int i = 0 ; i < Types.Length ; i++)
			{
				b.WriteByte((byte)Types[i]);
			}
			
			b.WriteByte((byte)States.Length);
			for(int i = 0 ; i < States.Length ; i++)
			{
				b.WriteByte((byte)States[i]);
			}
			
			for(int i = 0 ; i < Levels.Count ; i++)
			{
				Levels[i].Write(b, Version);
			}
			
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				byte[] arr = b.ToArray();
				stream.Write(arr, 0, arr.Length);
			}
		}

		/// <summary>
		/// Reads PackIndex from the stream before the levels, so each level gets the stored index
		/// rather than the one set by the caller.
		/// </summary>
		private void Load_7_(ByteStreamReader b)
		{
			int cnt = 0;
			try
			{
				cnt = b.ReadInt();
			}
			catch(System.NullReferenceException)
			{
				Debug.LogWarning("No resource found at " + b);
				throw;
			}

			PackIndex = b.ReadInt();

			int tcnt = b.ReadByte();
			Types = new EBubbleType[tcnt];
			for(int i = 0 ; i < tcnt ; i++)
			{
				var t = (EBubbleType)(b.ReadByte());
				Types[i] = t;
			}

			int scnt = b.ReadByte();
			States = new EBubbleStateType[scnt];
			for(int i = 0 ; i < scnt ; i++)
			{
				var s = (EBubbleStateType)(b.ReadByte());
				States[i] = s;
			}

			for(int i = 0 ; i < cnt ; i++)
			{
				DLevel lv = new DLevel();
				lv.PackIndex = PackIndex;
				lv.LevelIndex = i;
				lv.Load(b, 5, 6, Version);
				Levels.Add(lv);
			}
		}

		private void Write_7_(string path)
		{
			FindAllTypesInLevels();
			FindAllStatesInLevels();
			
			ByteStreamWriter b = new ByteStreamWriter();
			b.WriteInt(Levels.Count);

			// PackIndex is written right after the count so Load_7_ can restore it before building
			// the levels.
			b.WriteInt(PackIndex);
			
			b.WriteByte((byte)Types.Length);
			for(int i = 0 ; i < Types.Length ; i++)
			{
				b.WriteByte((byte)Types[i]);
			}
			
			b.WriteByte((byte)States.Length);
			for(int i = 0 ; i < States.Length ; i++)
			{
				b.WriteByte((byte)States[i]);
			}
			
			for(int i = 0 ; i < Levels.Count ; i++)
			{
				Levels[i].Write(b, Version);
			}
			
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				byte[] arr = b.ToArray();
				stream.Write(arr, 0, arr.Length);
			}
		}
	}
}
