/*
 * Position, rotation, scale, draw layer and origin of an entity; Origin is a fraction of the drawn
 * region and is centred by default.
 */
using Microsoft.Xna.Framework;

namespace Raldavan.Game.ECS
{
    public class Transform2DComponent : Component
    {
        public Vector2 Location;
        public float Rotation;
        public Vector2 Scale = new Vector2(1, 1);
        public Vector2 Origin = new Vector2(0.5f, 0.5f);
        public int Layer;
    }
}
