/*
 * Enumerable helpers: Each runs an action on every item, optionally with a zero-based index, and
 * FromItems returns its arguments as a sequence.
 */
using System;
using System.Collections.Generic;

namespace RSG.Promises
{
	public static class EnumerableExt
	{
		public static void Each<T>(this IEnumerable<T> source, Action<T> fn)
		{
			foreach (T item in source)
			{
				fn(item);
			}
		}

		public static void Each<T>(this IEnumerable<T> source, Action<T, int> fn)
		{
			int index = 0;
			foreach (T item in source)
			{
				fn(item, index);

				++index;
			}
		}

		/// <summary>
		/// Deferred: nothing is yielded until the result is enumerated.
		/// </summary>
		public static IEnumerable<T> FromItems<T>(params T[] items)
		{
			foreach (T item in items)
			{
				yield return item;
			}
		}
	}
}
