/*
 * Data for a timed straight-line move from FromLocation to ToLocation, which Move2DSystem
 * advances.
 */
using Microsoft.Xna.Framework;

namespace Raldavan.Game.ECS
{
    public class Move2DComponent : Component
    {
        public Vector2 FromLocation;

        public Vector2 ToLocation;

        public double Duration;

        public double ElapsedTime;
    }
}
