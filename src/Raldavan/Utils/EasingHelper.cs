namespace Raldavan.Utils
{
    /// <summary>
    /// Utilities for easing.
    /// </summary>
    public static class EasingHelper
    {
        /// <summary>
        /// Does not ease at all.
        /// </summary>
        /// <param name="position">the position.</param>
        /// <returns>the position.</returns>
        public static float LinearEasing(float position)
        {
            // Output equals input, so 0.25 stays 0.25 and progress is uniform over time.
            return position;
        }
    }
}
