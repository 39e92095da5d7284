/*
 * Immutable width and height pair with a few preset sizes, also offered as a Rectangle at the
 * origin and as a Size.
 */
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public class ScreenSize
    {
        /// <summary>
        /// Presets list width first, so each describes a portrait screen.
        /// </summary>
        public static readonly ScreenSize FULL_HD = new ScreenSize(1080, 1920);
        public static readonly ScreenSize WP7 = new ScreenSize(480, 800);
        public static readonly ScreenSize IPHONE_6 = new ScreenSize(750, 1334);
        public static readonly ScreenSize IPHONE_5SE = new ScreenSize(640, 1136);

        public int Width { get; private set; }
        public int Height { get; private set; }
        public Rectangle Bounds { get; private set; }

        public ScreenSize(int width, int height)
        {
            Width = width;
            Height = height;
            Bounds = new Rectangle(0, 0, width, height);
        }

        public Size AsSize()
        {
            return new Size(Width, Height);
        }
    }

}
