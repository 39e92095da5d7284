/*
 * Maps a position, normally 0 to 1, to an eased value; Sin and Cos run one full wave over that
 * range, so Sin(0.25) is 1 and both end where they began.
 */
using System;

namespace Raldavan.Game
{
    public static class Easing
    {
        public static double Linear(double position)
        {
            return position;
        }

        public static double Sin(double position)
        {
            return Math.Sin(position * Math.PI * 2);
        }

        public static double Cos(double position)
        {
            return Math.Cos(position * Math.PI * 2);
        }
    }
}
