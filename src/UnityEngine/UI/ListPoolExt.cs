/*
 * Keeps one shared pool of List<T> per element type, so callers borrow lists with Get and hand
 * them back with Release instead of allocating new ones.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
namespace UnityEngine.UI{
	public static class ListPoolExt<T>
	{
		// Object pool to avoid allocations.
        private static readonly ObjectPoolExt<List<T>> s_ListPool = new ObjectPoolExt<List<T>>(null, l => { l.Clear(); });
        public static List<T> Get()
        {
            return s_ListPool.Get();
        }

        public static void Release(List<T> toRelease)
        {
            s_ListPool.Release(toRelease);
        }
	}
}
