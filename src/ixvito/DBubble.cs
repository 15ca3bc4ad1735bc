/*
 * Serializable record of one bubble on a level grid: its position, remaining life, type and state.
 * The copy constructor copies every field, which lets levels be deep-copied, and CompareTo gives a
 * field-by-field ordering.
 */
using UnityEngine;
using System;

namespace ixvito
{
	[Serializable]
	public class DBubble
	{
		public EBubbleType	Type;
		public EBubbleStateType	State;
		public int Col = 0;
		public int Row = 0;
		public int Life = 1;

		public DBubble(int col, int row, int life, EBubbleType type, EBubbleStateType state)
		{
			Col = col;
			Row = row;
			Life = life;
			Type = type;
			State = state;
		}

		public DBubble(DBubble toCopy)
		{
			Type = toCopy.Type;
			Col = toCopy.Col;
			Row = toCopy.Row;
			Life = toCopy.Life;
			State = toCopy.State;
		}

		public override string ToString()
		{
			return "DBubble" + Type + " " + State + "" + Life + " (" + Col + ", " + Row + ")";
		}

		/// <summary>
		/// Compares Col first, then Row, Type, State and Life. It returns zero only when all five
		/// fields match, and otherwise returns the first non-zero difference.
		/// </summary>
		public int CompareTo(DBubble db)
		{
			int diff = Col - db.Col;
			if(diff != 0)	return diff;
			diff = Row - db.Row;
			if(diff != 0)	return diff;
			diff = (int)Type - (int)db.Type;
			if(diff != 0)	return diff;
			diff = (int)State - (int)db.State;
			if(diff != 0)	return diff;
			diff = Life - db.Life;
			if(diff != 0)	return diff;

			return 0;
		}
	}
}
