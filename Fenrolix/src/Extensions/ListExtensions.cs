/*
 * Runs an action on each item of any sequence, doing nothing for a null sequence.
 */
using System;
using System.Collections.Generic;

namespace Fenrolix.Extensions
{
    public static class ListExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null)
            {
                return;
            }
            foreach (T item in source)
            {
                // A null action still enumerates the whole source but does nothing per item.
                action?.Invoke(item);
            }
        }
    }
}
