using Raldavan.Utils;

namespace Raldavan.Utils
{
    /// <summary>
    /// Utility for serializing/deserializing of objects from/to T without conversion.
    /// </summary>
    /// <typeparam name="T">the type of object to serialize/deserialize.</typeparam>
    public class IdObjectSerializer<T> : IObjectSerializer<T>
    {
        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="rawValue">the object.</param>
        /// <returns>the object.</returns>
        public object Deserialize(T rawValue)
        {
            // The value is returned unchanged; a value type T is boxed.
            return rawValue;
        }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="value">the object.</param>
        /// <returns>the object.</returns>
        public T Serialize(object value)
        {
            // Throws InvalidCastException when value is not a T; null throws only when T is a
            // non-nullable value type.
            return (T)value;
        }
    }
}
