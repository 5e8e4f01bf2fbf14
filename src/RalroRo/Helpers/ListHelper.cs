using System;
using System.Collections.Generic;
using System.Linq;

namespace RalroRo.Helpers
{
    public static class ListHelper
    {
        /// <summary>
        /// The first element with the largest value of selector; null when the list is empty.
        /// </summary>
        public static T MaxValue<T, TValue>(this List<T> list, Func<T, TValue> selector) where T : class
        {
            return list.MaxBy(selector);
        }
    }
}
