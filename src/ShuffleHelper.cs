/*
 * Extension methods that reorder collections in place. The IList overloads walk the list from the
 * end and swap each slot with a randomly chosen one at or before it, drawing from UnityEngine.Random or
 * from a RandomGenerator. The Stack overload sorts a copy by random keys and pushes it back.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ShuffleHelper {

    public static void Shuffle<T>(this IList<T> list) {
        var n = list.Count;
        while (n > 1) {
            n--;
            var k = UnityEngine.Random.Range(0,n + 1);
            var value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

	public static void Shuffle<T>(this IList<T> list,ixvito.RandomGenerator random) {
		var n = list.Count;
		while (n > 1) {
			n--;
			var k = random.Next(0,n + 1);
			var value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

    public static void Shuffle<T>(this Stack<T> stack) {
        // ToArray lists items from top to bottom, and the last item pushed from the sorted
        // sequence becomes the new top.
        T[] rarray = stack.ToArray();
        stack.Clear();

        var randomizedArray = System.Linq.Enumerable.OrderBy(rarray, x => UnityEngine.Random.Range(-100000, 100000));

        foreach (var item in randomizedArray) {
            stack.Push(item);
        }
    }
}
