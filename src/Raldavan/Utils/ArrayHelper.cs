namespace Raldavan.Utils
{
    /// <summary>
    /// Utilities for arrays.
    /// </summary>
    public static class ArrayHelper
    {
        /// <summary>
        /// Creates an array of the specified size and will assign the specified value to all elements.
        /// </summary>
        /// <typeparam name="T">the value type.</typeparam>
        /// <param name="size">the size.</param>
        /// <param name="value">the value.</param>
        public static T[] Create<T>(int size, T value)
        {
            // Elements start at default(T). A size of zero gives an empty array; a negative size
            // throws.
            var result = new T[size];
            // For a reference type every element holds the same instance, not copies of it.
            Set<T>(result, value);
            return result;
        }

        /// <summary>
        /// Sets all elements to the specified value.
        /// </summary>
        /// <typeparam name="T">the value type.</typeparam>
        /// <param name="array">the array.</param>
        /// <param name="value">the value.</param>
        public static void Set<T>(T[] array, T value)
        {
            // A null array throws here when Length is read.
            ArrayHelper.Set<T>(array, value, 0, array.Length);
        }

        /// <summary>
        /// Sets elements to the specified value.
        /// </summary>
        /// <typeparam name="T">the value type.</typeparam>
        /// <param name="array">the array.</param>
        /// <param name="value">the value.</param>
        /// <param name="fromIndex">the index to start from.</param>
        /// <param name="count">the amount of elements to set.</param>
        public static void Set<T>(T[] array, T value, int fromIndex, int count)
        {
            // toIndex is exclusive: fromIndex 2 with count 3 sets indices 2, 3 and 4. A count of
            // zero or less sets nothing.
            int toIndex = fromIndex + count;
            for (int i = fromIndex; i < toIndex; i++)
            {
                // An index past the end throws only after the earlier elements have already been
                // written.
                array[i] = value;
            }
        }

        /// <summary>
        /// Tells whether the array holds the specified value.
        /// </summary>
        /// <typeparam name="T">the value type.</typeparam>
        /// <param name="array">the array.</param>
        /// <param name="value">the value.</param>
        public static bool Contains<T>(T[] array, T value)
        {
            return System.Array.IndexOf(array, value) >= 0;
        }
    }
}
