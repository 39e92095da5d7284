/*
 * Draws every entity that has a transform and any Render2DComponent subclass inside one sprite
 * batch, and advances animations on update. The transform supplies position, rotation, scale,
 * layer and a fractional origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game.Graphics;
using System;
using System.Linq;

namespace Raldavan.Game.ECS
{
    public class Render2DSystem : System
    {
        public Render2DSystem() : base(typeof(Transform2DComponent), typeof(Render2DComponent))
        {
        }

        public override void Draw(SpriteBatchEx spriteBatch)
        {
            spriteBatch.Begin();
            foreach (var e in Entities)
            {
                // Finds whichever Render2DComponent subclass the entity holds, through the
                // entity's subclass-matching key comparer.
                var render = e.Find<Render2DComponent>();
                var transform = e.Find<Transform2DComponent>();
                // The origin is a fraction of SourceRect, in whose pixels SpriteBatch takes it, so
                // an atlas cell pivots on itself.
                spriteBatch.Draw(render.Image, transform.Location, render.SourceRect, Color.White,
                    transform.Rotation,
                    new Vector2(transform.Origin.X * render.SourceRect.Width, transform.Origin.Y * render.SourceRect.Height),
                    transform.Scale, SpriteEffects.None, transform.Layer);
            }
            spriteBatch.End();
        }

        public override void Update(Entity entity)
        {
            // This is false for an entity with a Texture2DComponent, since neither type derives
            // from the other.
            if (entity.Contains<AnimationComponent>())
            {
                entity.Find<AnimationComponent>().Animation.Update(ElapsedTime);
            }
        }
    }
}
