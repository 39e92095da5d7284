using System;
using Raldavan.Utils;

namespace Raldavan.Utils
{
    /// <summary>
    /// Utility for serializing/deserializing of System.Int32 objects from/to String.
    /// </summary>
    public class IntObjectSerializer : IObjectSerializer<string>
    {
        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="rawValue">the object.</param>
        /// <returns>the object.</returns>
        public object Deserialize(string rawValue)
        {
            // Throws on null, non-numeric or out-of-range text such as "2147483648".
            return Int32.Parse(rawValue);
        }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="value">the object.</param>
        /// <returns>the object.</returns>
        public string Serialize(object value)
        {
            // The unboxing cast needs a boxed int exactly; a boxed long, a short or null throws.
            return ((int)value).ToString();
        }
    }
}
