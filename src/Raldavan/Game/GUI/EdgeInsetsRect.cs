/*
 * Holds four float edge insets that are set only through the constructor, in left, top, right,
 * bottom order; Label adds Left and Top to its frame start and subtracts Right and Bottom from its
 * end.
 */
namespace Raldavan.Game.GUI
{
    public struct EdgeInsetsRect
    {
        public float Left { get; private set; }

        public float Right { get; private set; }

        public float Top { get; private set; }

        public float Bottom { get; private set; }

        public EdgeInsetsRect(float left, float top, float right, float bottom)
            : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
