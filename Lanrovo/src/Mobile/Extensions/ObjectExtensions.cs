/*
 * Clamp keeps a comparable value within min and max: 15.Clamp(0, 10) gives 10, and -2 gives 0.
 */
using System;

namespace Lanrovo.Mobile.Extensions
{
    public static class ObjectExtensions
    {
        public static T Clamp<T> (this T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0) return min;
            else if (val.CompareTo(max) > 0) return max;
            else return val;
        }
    }
}
