/*
 * Moves entities that have both transform and move components along a straight line over the
 * move's Duration, then removes the move component.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Raldavan.Game.ECS
{
    public class Move2DSystem : System
    {
        public Move2DSystem() : base(typeof(Transform2DComponent), typeof(Move2DComponent)) { }

        public override void Draw(Graphics.SpriteBatchEx spriteBatch)
        {
        }

        public override void Update(Entity entity)
        {
            var move = entity.Find<Move2DComponent>();
            var transform = entity.Find<Transform2DComponent>();
            move.ElapsedTime += ElapsedTime;
            // Fraction of the move done; Duration 2 and ElapsedTime 0.5 give 0.25, which places
            // the entity a quarter of the way along.
            var t = (float)(move.ElapsedTime / move.Duration);
            if (t >= 1)
            {
                t = 1;
                // This only queues the entity to be checked again, so it leaves this system on its
                // next Update and the loop over Entities is not disturbed.
                entity.Remove<Move2DComponent>();
            }
            transform.Location = move.FromLocation + (move.ToLocation - move.FromLocation) * t;
        }
    }
}
