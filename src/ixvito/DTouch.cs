/*
 * One grid cell to touch in a level's solution, given by column and row. It converts implicitly
 * from Vector2i, taking x as the column and y as the row.
 */
using System;
using CustomTools;

namespace ixvito
{
	[Serializable]
	public class DTouch
	{
		public int	Col	= 0;
		public int	Row	= 0;

		public DTouch(int cul, int row)
		{
			Col = cul;
			Row = row;
		}

		public DTouch(DTouch o)
		{
			Col = o.Col;
			Row = o.Row;
		}

		public override string ToString()
		{
			return "DTouch (" + Col + ", " + Row + ")";
		}
		
		public static implicit operator DTouch(Vector2i c)
		{
			return new DTouch(c.x, c.y);
		}
	}
}
