namespace Raldavan.Utils
{
    /// <summary>
    /// Utilities for objects.
    /// </summary>
    public static class ObjectHelper
    {
        /// <summary>
        /// Swaps two objects.
        /// </summary>
        /// <typeparam name="T">the type of the objects.</typeparam>
        /// <param name="object1">the first object.</param>
        /// <param name="object2">the second object.</param>
        public static void Swap<T>(ref T object1, ref T object2)
        {
            T hold;
            // The temporary keeps the first value before it is overwritten; a=1, b=2 becomes a=2,
            // b=1.
            hold = object1;
            object1 = object2;
            object2 = hold;
        }
    }
}
