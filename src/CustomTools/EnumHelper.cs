/*
 * Counts the declared names of enum T, so aliased values count twice; a non-enum T throws.
 */
using UnityEngine;

namespace CustomTools
{
	public static class EnumHelper
	{
		public static int CountOf<T>()
        {
			return System.Enum.GetNames(typeof(T)).Length;
        }
	}
}
