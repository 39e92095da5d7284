/*
 * Immutable integer point paired with a tag; two values are equal only when the point and the tag
 * all match.
 */
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public struct PointTag
    {
        public readonly int X;

        public readonly int Y;

        public readonly int Tag;

        public PointTag(int x, int y, int tag)
        {
            this.X = x;
            this.Y = y;
            this.Tag = tag;
        }

        public PointTag(Point p, int tag) : this(p.X, p.Y, tag) { }

        public Point ToPoint()
        {
            return new Point(this.X, this.Y);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PointTag))
                return false;
            var other = (PointTag)obj;
            return this.Tag == other.Tag && this.X == other.X && this.Y == other.Y;
        }

        public override int GetHashCode()
        {
            // Equal values always hash alike; values whose coordinates and tag add to the same
            // sum, such as (1,2,0) and (2,1,0), also share a hash.
            return (this.X + this.Y + this.Tag).GetHashCode();
        }
    }
}
