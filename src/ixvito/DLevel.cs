/*
 * Holds one level: its grid size, its bubbles, the touch solution and a touch limit, and reads or
 * writes them in one of several byte layouts picked by a version number. Load and Write dispatch
 * on that version. Every writer first sorts Bubbles with BubbleCompare and then walks the grid
 * cells in the same top-row-first order the readers use, so each bubble is matched against the
 * next cell in a single pass. LoadCustom fills the bubbles from a live ILevel instead of from
 * bytes.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace ixvito
{
	[Serializable]
	public class DLevel
	{
		public List<DTouch> Solution = new List<DTouch>();
		public List<DBubble> Bubbles = new List<DBubble>();

		public int PackIndex = 0;
		public int LevelIndex = 0;
		public int MaxTouches = 0;

		public int Width;
		public int Height;

		public DLevel()
		{
		}

		/// <summary>
		/// Deep copy: each touch and bubble is rebuilt through its own copy constructor, so
		/// changing the copy leaves the source level unchanged.
		/// </summary>
		public DLevel(DLevel toCopy)
		{
			Solution = new List<DTouch>(toCopy.Solution.Count);
			for(int i = 0 ; i < toCopy.Solution.Count ; i++)
			{
				Solution.Add(new DTouch(toCopy.Solution[i]));
			}

			Bubbles = new List<DBubble>(toCopy.Bubbles.Count);
			for(int i = 0 ; i < toCopy.Bubbles.Count ; i++)
			{
				Bubbles.Add(new DBubble(toCopy.Bubbles[i]));
			}

			PackIndex = toCopy.PackIndex;
			LevelIndex = toCopy.LevelIndex;
			MaxTouches = toCopy.MaxTouches;
			Width = toCopy.Width;
			Height = toCopy.Height;
		}

		public int Count { get { return Bubbles.Count; } }
		public DBubble this[int i]
		{
			get { return Bubbles[i]; }
			set { Bubbles[i] = value; }
		}

		/// <summary>
		/// Orders by width, height and bubble count, then compares bubbles pairwise in their
		/// current list order. Two levels holding the same bubbles in a different order compare as
		/// unequal, so call SortToCompare on both levels first.
		/// </summary>
		public int CompareTo(DLevel dl)
		{
			int diff = Width - dl.Width;
			if(diff != 0)	return diff;
			diff = Height - dl.Height;
			if(diff != 0)	return diff;
			diff = Bubbles.Count - dl.Bubbles.Count;
			if(diff != 0)	return diff;

			for(int i = 0 ; i < Bubbles.Count ; i++)
			{
				diff = Bubbles[i].CompareTo(dl.Bubbles[i]);
				if(diff != 0) return diff;
			}

			return 0;
		}

		/// <summary>
		/// Replaces only the bubbles and the grid size. Solution, MaxTouches and the two indices
		/// keep their current values. Each bubble's state is taken from the state object's type.
		/// </summary>
		public void LoadCustom(ILevel level)
		{
			Bubbles.Clear();

			Width = level.width;
			Height = level.height;

			int cnt = level.bubbles.count;
			for(int i = 0 ; i < cnt ; i++)
			{
				IBubble b = level.bubbles[i];
				Bubbles.Add(new DBubble(b.coord.x, b.coord.y, b.life, b.type, b.state.type));
			}
		}

		/// <summary>
		/// Linear scan that returns the first bubble at column x and row y, or null when that cell
		/// is empty.
		/// </summary>
		public DBubble FindAtCulRow(int x, int y)
		{
			for(int i = 0 ; i < Bubbles.Count ; i++)
			{
				DBubble tmp = Bubbles[i];
				if(tmp.Col == x && tmp.Row == y)
				{
					return tmp;
				}
			}
			return null;
		}

		public void SortToCompare()
		{
			Bubbles.Sort(BubbleCompare);
		}

		/// <summary>
		/// Sorts by row descending, then column ascending, which is the order the writers visit
		/// cells in. Example: (0,5) comes before (4,5), which comes before (0,4).
		/// </summary>
		private int BubbleCompare(DBubble bb0, DBubble bb1)
		{
			if(bb0.Row != bb1.Row)
			{
				// Going from top to bottom
				return bb1.Row.CompareTo(bb0.Row);
			}
			// If rows are the same
			return bb0.Col.CompareTo(bb1.Col);
		}

		/// <summary>
		/// Versions 0 and 1 take the grid size from the caller, while versions 2 and later read it
		/// from the stream. Versions 2 and 3 share one layout, and any version above 4 is read with
		/// the version 4 layout. Write mirrors this mapping.
		/// </summary>
		public void Load(ByteStreamReader b, int width, int height, int version)
		{
			switch(version)
			{
				case 0: Load_0_(b, width, height); break;
				case 1: Load_1_(b, width, height); break;
				case 2: case 3: Load_2_(b); break;
				case 4: Load_4_(b); break;

				default: Load_4_(b); break;
			}
		}

		public void Write(ByteStreamWriter b, int version)
		{
			switch(version)
			{
				case 0: Write_0_(b); break;
				case 1: Write_1_(b); break;
				case 2: case 3: Write_2_(b); break;
				case 4: Write_4_(b); break;

				default: Write_4_(b); break;
			}
		}
			
		/// <summary>
		/// Version 0 layout: a touch-limit byte, a cell-count byte, then two cells per byte. The
		/// low nibble holds the even cell and the high nibble the odd cell, each storing 5 minus
		/// life, with 0 meaning empty. Every bubble is created as Blast with no state. Example with
		/// Width 5 and Height 6: byte 0x31 at i=0 gives life 4 at (0,5) and life 2 at (1,5).
		/// </summary>
		private void Load_0_(ByteStreamReader b, int width, int height)
		{
			Width = width;
			Height = height;
			Solution = new List<DTouch>();
			Bubbles = new List<DBubble>();

			MaxTouches = b.ReadByte();

			int cnt = b.ReadByte();
			int t;

			int colMax = Height - 1;
			for(int i = 0 ; i < cnt ; i += 2)
			{
				byte by = b.ReadByte();
				t = (by & 0x0F);
				if(t > 0)
				{
					t = 5 - t;
					int col = i % Width;
					// Cells are stored top row first, so the row is flipped. Index 0 maps to row
					// Height-1; with Width 5 and Height 6, index 7 maps to (2,4).
					int row = colMax - i / Width;
					Bubbles.Add(new DBubble(col, row, t, EBubbleType.Blast, EBubbleStateType.None));
				}
				t = (by >> 4);
				if(t > 0)
				{
					t = 5 - t;
					int col = (i + 1) % Width;
					int row = colMax - (i + 1) / Width;
					Bubbles.Add(new DBubble(col, row, t, EBubbleType.Blast, EBubbleStateType.None));
				}
			}

			// Solution: one byte per touch, with column+1 in the low nibble and Height-row in the
			// high nibble. With Height 6, byte 0x23 decodes to column 2, row 4.
			cnt = b.ReadByte();
			for(int i = 0 ; i < cnt ; i++)
			{
				int by = b.ReadByte();
				int col = (by & 0x0F) - 1;
				int row = Height - (by >> 4);
				Solution.Add(new DTouch(col, row));
			}
		}

		[System.Obsolete("Use a newer version instead")]
		private void Write_0_(ByteStreamWriter b)
		{
			// Sorting is required because only the next bubble in sorted order is checked against
			// each cell. Every bubble must lie inside the Width by Height grid, with at most one
			// per cell, or the index stops advancing and later bubbles are never written.
			Bubbles.Sort(BubbleCompare);

			int colMax = Height - 1;
			int cnt = Width * Height;
			int index = 0;

			// Max touches
			b.WriteByte((byte)MaxTouches);

			// Write Bubbles
			// Pack sizes (5x6 => 15)
			b.WriteByte((byte)cnt);
			for(int i = 0 ; i < cnt ; i += 2)
			{
				byte by = 0x00;

				int col = i % Width;
				int row = colMax - i / Width;
				int res = 0;
				if(index < Bubbles.Count && Bubbles[index].Col == col && Bubbles[index].Row == row)
				{
					// Life must be between 1 and 4 to survive a round trip. Life 5 gives 5 - Life
					// = 0, which reads back as an empty cell.
					res = 5 - Bubbles[index].Life;
					index++;
				}
				by |= (byte)res;

				col = (i + 1) % Width;
				row = colMax - (i + 1) / Width;
				res = 0;
				if(index < Bubbles.Count && Bubbles[index].Col == col && Bubbles[index].Row == row)
				{
					res = 5 - Bubbles[index].Life;
					index++;
				}
				by |= (byte)(res << 4);

				b.WriteByte(by);
			}

			// Write valid touches
			int toucheCnt = Solution.Count;
			b.WriteByte((byte)toucheCnt);
			for(int t = 0 ; t < toucheCnt ; t++)
			{
				byte by = 0x00;
				by |= (byte)(Solution[t].Col + 1);
				by |= (byte)((Height - Solution[t].Row) << 4);
				b.WriteByte(by);
			}
		}

		/// <summary>
		/// Version 1 layout: one byte per cell, with type+1 in the low nibble (0 means empty) and 5
		/// minus life in the high nibble. Bubbles get no state. Example: byte 0x23 gives type index
		/// 2 and life 3.
		/// </summary>
		private void Load_1_(ByteStreamReader b, int width, int height)
		{
			Width = width;
			Height = height;
			Solution = new List<DTouch>();
			Bubbles = new List<DBubble>();

			MaxTouches = b.ReadByte();

			int cnt = b.ReadByte();

			int colMax = Height - 1;
			for(int index = 0 ; index < cnt ; index++)
			{
				byte by = b.ReadByte();

				int vt = by & 0x0F;
				if(vt > 0)
				{
					var type = (EBubbleType)(vt - 1);
					
					int bl = 5 - (by >> 4);
					
					int col = index % Width;
					int row = colMax - index / Width;

					Bubbles.Add(new DBubble(col, row, bl, type, EBubbleStateType.None));
				}
			}

			cnt = b.ReadByte();
			for(int i = 0 ; i < cnt ; i++)
			{
				int by = b.ReadByte();
				int col = (by & 0x0F) - 1;
				int row = Height - (by >> 4);
				Solution.Add(new DTouch(col, row));
			}
		}

		[System.Obsolete("Use a newer version instead")]
		private void Write_1_(ByteStreamWriter b)
		{
			Bubbles.Sort(BubbleCompare);

			int colMax = Height - 1;
			int cnt = Width * Height;
			int index = 0;

			// Max touches
			b.WriteByte((byte)MaxTouches);

			// Write Bubbles
			b.WriteByte((byte)cnt);
			// One byte per cell, written in the same top-row-first order Load_1_ reads.
			for(int i = 0 ; i < cnt ; i++)
			{
				byte by = 0x00;

				int col = i % Width;
				int row = colMax - i / Width;
				if(index < Bubbles.Count && Bubbles[index].Col == col && Bubbles[index].Row == row)
				{
					int type = (int)Bubbles[index].Type + 1;
					by |= (byte)type;

					int life = 5 - Bubbles[index].Life;
					by |= (byte)(life << 4);
					
					index++;
				}
				else
				{
					by |= 0x00;
				}
				
				b.WriteByte(by);
			}

			// Write valid touches
			int toucheCnt = Solution.Count;
			b.WriteByte((byte)toucheCnt);
			for(int t = 0 ; t < toucheCnt ; t++)
			{
				byte by = 0x00;
				by |= (byte)(Solution[t].Col + 1);
				by |= (byte)((Height - Solution[t].Row) << 4);
				b.WriteByte(by);
			}
		}

		/// <summary>
		/// Same cell bytes as version 1, but Width and Height are read from the stream right after
		/// the touch limit. The cell count is Width*Height instead of a stored byte.
		/// </summary>
		private void Load_2_(ByteStreamReader b)
		{
			Solution = new List<DTouch>();
			Bubbles = new List<DBubble>();

			MaxTouches = b.ReadByte();

			Width = b.ReadByte();
			Height = b.ReadByte();

			int cnt = Width * Height;
			int colMax = Height - 1;
			for(int index = 0 ; index < cnt ; index++)
			{
				byte by = b.ReadByte();

				int vt = by & 0x0F;
				if(vt > 0)
				{
					var type = (EBubbleType)(vt - 1);
					
					int bl = 5 - (by >> 4);
					
					int col = index % Width;
					int row = colMax - index / Width;

					Bubbles.Add(new DBubble(col, row, bl, type, EBubbleStateType.None));
				}
			}

			cnt = b.ReadByte();
			for(int i = 0 ; i < cnt ; i++)
			{
				int by = b.ReadByte();
				int col = (by & 0x0F) - 1;
				int row = Height - (by >> 4);
				Solution.Add(new DTouch(col, row));
			}
		}

		[System.Obsolete("Use a newer version instead")]
		private void Write_2_(ByteStreamWriter b)
		{
			// Sorted so the single-pass cell match lines up with the bubble order.
			Bubbles.Sort(BubbleCompare);

			int colMax = Height - 1;
			int cnt = Width * Height;
			int index = 0;

			// Max touches
			b.WriteByte((byte)MaxTouches);

			// Write size
			b.WriteByte((byte)Width);
			b.WriteByte((byte)Height);

			// Write Bubbles
			for(int i = 0 ; i < cnt ; i++)
			{
				byte by = 0x00;

				int col = i % Width;
				int row = colMax - i / Width;
				if(index < Bubbles.Count && Bubbles[index].Col == col && Bubbles[index].Row == row)
				{
					int type = (int)Bubbles[index].Type + 1;
					by |= (byte)type;

					int life = 5 - Bubbles[index].Life;
					by |= (byte)(life << 4);
					
					index++;
				}
				else
				{
					by |= 0x00;
				}
				
				b.WriteByte(by);
			}

			// Write valid touches
			int toucheCnt = Solution.Count;
			b.WriteByte((byte)toucheCnt);
			for(int t = 0 ; t < toucheCnt ; t++)
			{
				byte by = 0x00;
				by |= (byte)(Solution[t].Col + 1);
				by |= (byte)((Height - Solution[t].Row) << 4);
				b.WriteByte(by);
			}
		}

		/// <summary>
		/// Version 4 layout: cells have variable length. A 0 byte is an empty cell; otherwise three
		/// bytes follow in order: type+1, state, then 5 minus life. Example: bytes 03 01 02 give
		/// type index 2, state 1 and life 3.
		/// </summary>
		private void Load_4_(ByteStreamReader b)
		{
			Solution = new List<DTouch>();
			Bubbles = new List<DBubble>();

			MaxTouches = b.ReadByte();

			Width = b.ReadByte();
			Height = b.ReadByte();

			int cnt = Width * Height;
			int colMax = Height - 1;
			for(int index = 0 ; index < cnt ; index++)
			{
				int vt = b.ReadByte();

				if(vt > 0)
				{
					var t = (EBubbleType)(vt - 1);
					var state = (EBubbleStateType)b.ReadByte();
					int bl = 5 - b.ReadByte();
					
					int col = index % Width;
					int row = colMax - index / Width;

					Bubbles.Add(new DBubble(col, row, bl, t, state));
				}
			}

			cnt = b.ReadByte();
			for(int i = 0 ; i < cnt ; i++)
			{
				int by = b.ReadByte();
				int col = (by & 0x0F) - 1;
				int row = Height - (by >> 4);
				Solution.Add(new DTouch(col, row));
			}
		}

		private void Write_4_(ByteStreamWriter b)
		{
			// Sorted so the single-pass cell match lines up with the bubble order.
			Bubbles.Sort(BubbleCompare);

			int colMax = Height - 1;
			int cnt = Width * Height;
			int index = 0;

			// Max touches
			b.WriteByte((byte)MaxTouches);

			// Write size
			b.WriteByte((byte)Width);
			b.WriteByte((byte)Height);

			// Write Bubbles
			for(int i = 0 ; i < cnt ; i++)
			{
				int col = i % Width;
				int row = colMax - i / Width;

				if(index < Bubbles.Count && Bubbles[index].Col == col && Bubbles[index].Row == row)
				{
					int type = (int)Bubbles[index].Type + 1;
					b.WriteByte((byte)type);

					int state = (int)Bubbles[index].State;
					b.WriteByte((byte)state);

					int life = 5 - Bubbles[index].Life;
					b.WriteByte((byte)life);
					
					index++;
				}
				else
				{
					// An empty cell takes exactly one zero byte, which keeps Load_4_ aligned with
					// the next cell.
					b.WriteByte(0x00);
				}
			}

			// Write valid touches
			int toucheCnt = Solution.Count;
			b.WriteByte((byte)toucheCnt);
			// Column+1 and Height-Row must each fit in four bits. Larger values overlap the other
			// nibble and decode to a different touch.
			for(int t = 0 ; t < toucheCnt ; t++)
			{
				byte by = 0x00;
				by |= (byte)(Solution[t].Col + 1);
				by |= (byte)((Height - Solution[t].Row) << 4);
				b.WriteByte(by);
			}
		}
	}
}
