/*
 * Integer width and height, with truncating division by an int and an implicit conversion to
 * Vector2; (5,3)/2 gives (2,1), and dividing by 0 throws.
 */
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public struct Size
    {
        public int Width;
        public int Height;

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public static Size operator /(Size size, int divisor)
        {
            return new Size(size.Width / divisor, size.Height / divisor);
        }

        public static implicit operator Vector2(Size size)
        {
            return new Vector2(size.Width, size.Height);
        }
    }
}
