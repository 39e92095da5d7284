/*
 * Abstract source of the texture and source rectangle that Render2DSystem draws for an entity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Raldavan.Game.ECS
{
    public abstract class Render2DComponent : Component
    {
        public abstract Texture2D Image { get; }
        public abstract Rectangle SourceRect { get; }
    }
}
