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
                var render = e.Find<Render2DComponent>();
                var transform = e.Find<Transform2DComponent>();
                // The origin is given in pixels of the whole image, not of SourceRect, so
                // sprite-sheet frames pivot relative to the full texture.
                spriteBatch.Draw(render.Image, transform.Location, render.SourceRect, Color.White,
                    transform.Rotation,
                    new Vector2(transform.Origin.X * render.Image.Width, transform.Origin.Y * render.Image.Height), 
                    transform.Scale, SpriteEffects.None, transform.Layer);
            }
            spriteBatch.End();
        }

        public override void Update(Entity entity)
        {
            if (entity.Contains<AnimationComponent>())
            {
                // Only AnimationComponent advances; a plain texture component has no state to
                // update.
                entity.Find<AnimationComponent>().Animation.Update(ElapsedTime);
            }
        }
    }
}
