/*
 * Rectangle helpers that return new rectangles: fitting one inside another while keeping its
 * aspect ratio, and growing one by fixed amounts or by a share of its size.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public static class RectangleExtensions
    {
        public static Rectangle FrameFitRatio(this Rectangle obj, Rectangle frame)
        {
            // Largest scale that keeps the shape inside the frame, centred; for obj 100x50 and
            // frame (10,20,300,300) the ratio is 3, which gives (10,95,300,150).
            float nRatio  = Math.Min((float)frame.Width / obj.Width, (float)frame.Height / obj.Height);
            int nFinalWidth = (int)(nRatio * obj.Width);
            int nFinalHeight = (int)(nRatio * obj.Height);
            int offsetX = (frame.Width - nFinalWidth) / 2;
            int offsetY = (frame.Height - nFinalHeight) / 2;
            return new Rectangle(offsetX + frame.X, offsetY + frame.Y, nFinalWidth, nFinalHeight);
        }

        public static Rectangle Inflate(this Rectangle obj, Vector2 v)
        {
            var ret = new Rectangle(obj.X, obj.Y, obj.Width, obj.Height);
            // Each side moves out by the amount, so (5,3) turns a 100x50 rectangle at the origin
            // into (-5,-3,110,56).
            ret.Inflate(v.X, v.Y);
            return ret;
        }

        public static Rectangle Inflate(this Rectangle obj, float percentage)
        {
            var ret = new Rectangle(obj.X, obj.Y, obj.Width, obj.Height);
            // Each side grows by that share of the size: 10% of a 100x100 rectangle adds 10 a side.
            ret.Inflate(obj.Width * percentage, obj.Height * percentage);
            return ret;
        }
    }
}
