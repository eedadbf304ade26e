using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneLia.AFR.Infrastructure.Helpers
{
    public static class TreeExtensions
    {
        /// <summary>
        /// Each item, followed by all its descendants, depth first.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> childrenSelector)
        {
            return source.SelectMany(x => new[] { x }.Concat(childrenSelector(x).Flatten(childrenSelector)));
        }
    }
}
