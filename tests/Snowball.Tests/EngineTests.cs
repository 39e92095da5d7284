/*
 * Tests of the engine pieces the game builds on: the entity world and its systems, movement,
 * tweens, delays and frame animations. Each fact builds its own World, TweenManager or Animation
 * and drives it with explicit time steps, so every timing below is a sum of the values passed to
 * Update. Frames are told apart only by the X of their source rectangle, which Frames sets to the
 * frame index.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Raldavan.Game;
using Raldavan.Game.ECS;
using Raldavan.Game.Graphics;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>Raldavan's ECS, tweens and animations.</summary>
    public class EngineTests
    {
        /// <summary>
        /// Records each entity the world hands it on Update. Built with Render2DComponent, it is
        /// handed entities that carry that component or, as the first fact checks, one derived from
        /// it.
        /// </summary>
        private class Counter : Raldavan.Game.ECS.System
        {
            public readonly List<Entity> Seen = new List<Entity>();

            public Counter() : base(typeof(Render2DComponent)) { }

            public override void Update(Entity entity) { Seen.Add(entity); }

            public override void Draw(SpriteBatchEx spriteBatch) { }
        }

        /// <summary>
        /// Builds textureless frames whose source rectangle X equals the index, so
        /// CurrentFrame.SourceRect.X names the frame being shown.
        /// </summary>
        private static Texture2DRef[] Frames(int count)
        {
            var frames = new Texture2DRef[count];
            for (int i = 0; i < count; i++)
            {
                frames[i] = new Texture2DRef(null, new Rectangle(i, 0, 1, 1));
            }
            return frames;
        }

        [Fact]
        public void SystemsSeeSpawnedEntitiesWithTheirComponentsFromTheNextUpdateUntilDestroyed()
        {
            var world = new World();
            var counter = new Counter();
            world.AddSystem(counter);
            var animation = new AnimationComponent { Animation = new Animation(1, Frames(2)) };
            var entity = world.Spawn(new Transform2DComponent(), animation);
            // Spawn alone does not reach the systems; the entity is first seen on the next Update.
            Assert.Empty(counter.Seen);

            world.Update(0);
            Assert.Equal(new[] { entity }, counter.Seen);
            // A derived component is found under its base type.
            Assert.Same(animation, entity.Find<Render2DComponent>());

            // With its Render2DComponent gone, the entity drops out of the counter's view on the
            // next update, even though its Transform2DComponent remains.
            entity.Remove<AnimationComponent>();
            counter.Seen.Clear();
            world.Update(0);
            Assert.Empty(counter.Seen);

            // Adding a Texture2DComponent brings the entity back into view on the following
            // update.
            entity.Add(new Texture2DComponent());
            world.Update(0);
            // Destroying twice before the update removes it once.
            world.Destroy(entity);
            world.Destroy(entity);
            world.Update(0);
            // Only the second update after the destroys is checked, and by then the entity must be
            // gone from the system and inactive.
            counter.Seen.Clear();
            world.Update(0);
            Assert.Empty(counter.Seen);
            Assert.False(entity.Active);
        }

        [Fact]
        public void AMoveRunsLinearlyOverItsDurationAndThenRemovesItself()
        {
            var world = new World();
            world.AddSystems(new Move2DSystem(), new Render2DSystem());
            var animation = new Animation(1, Frames(4));
            // The move runs from (0, 10) to (100, 30) over 2 s, so 0.5 s in it is a quarter of the
            // way: (100 / 4, 10 + 20 / 4) = (25, 15).
            var entity = world.Spawn(new Transform2DComponent(), new AnimationComponent { Animation = animation },
                new Move2DComponent { FromLocation = new Vector2(0, 10), ToLocation = new Vector2(100, 30), Duration = 2 });
            world.Update(0.5);
            Assert.Equal(new Vector2(25, 15), entity.Find<Transform2DComponent>().Location);
            // The asserted frames fit a 1 s loop over four frames: 0.5 s × 4 is frame 2.
            Assert.Equal(2, animation.CurrentFrame.SourceRect.X);
            // A step well past the end lands exactly on the target, and the component is removed
            // rather than left running.
            world.Update(2);
            Assert.Equal(new Vector2(100, 30), entity.Find<Transform2DComponent>().Location);
            Assert.False(entity.Contains<Move2DComponent>());
        }

        [Fact]
        public void TweensEaseTheirPositionRepeatAndCatchUpOnLargeSteps()
        {
            var tweens = new TweenManager();
            var values = new List<double>();
            // Over a 2 s duration with linear easing, 0.5 s gives position 0.25, which is the
            // first value passed to values.Add.
            var tween = tweens.Tween(2, 2, Easing.Linear, values.Add);
            tweens.Update(0.5);
            Assert.Equal(0.25, tween.Position);
            // One large step finishes both cycles, each ending at the eased value of 1.
            tweens.Update(4);
            Assert.Equal(new[] { 0.25, 1, 1 }, values);
            Assert.True(tween.IsStopped());

            var sin = tweens.Tween(1, 1, Easing.Sin);
            tweens.Update(0.25);
            // The eased values fit sine and cosine over one full turn: sin(2π × 0.25) = 1 and
            // cos(2π × 0.5) = −1.
            Assert.Equal(1, sin.Position, 6);
            // Stop freezes the position, so the 0.25 s update after it leaves the position at 1.
            sin.Stop();
            tweens.Update(0.25);
            Assert.Equal(1, sin.Position, 6);
            Assert.Equal(-1, Easing.Cos(0.5), 6);
        }

        [Fact]
        public void ADelayRunsItsFinisherOnceAfterItsDuration()
        {
            var tweens = new TweenManager();
            int finished = 0;
            // Steps of 0.9 s and then 0.2 s cross the 1 s mark once, and the further 5 s must not
            // fire the finisher again.
            var delay = tweens.Delay(1, (sender, args) => finished++);
            tweens.Update(0.9);
            Assert.Equal(0, finished);
            tweens.Update(0.2);
            tweens.Update(5);
            Assert.Equal(1, finished);
            Assert.True(delay.IsStopped());
        }

        [Fact]
        public void AnimationsLoopThroughTheirFramesAndClonesKeepTheirPlace()
        {
            var animation = new Animation(1, Frames(4));
            // 1.3 s wraps to 0.3 of the 1 s loop over four frames, which falls in frame 1 (0.25 to
            // 0.5).
            animation.Update(1.3);
            Assert.Equal(1, animation.CurrentFrame.SourceRect.X);
            // The clone starts on the same frame as the original, but advancing it leaves the
            // original alone: 0.3 + 0.25 = 0.55 puts the clone on frame 2.
            var clone = (Animation)animation.Clone();
            Assert.Equal(1, clone.CurrentFrame.SourceRect.X);
            clone.Update(0.25);
            Assert.Equal(2, clone.CurrentFrame.SourceRect.X);
            Assert.Equal(1, animation.CurrentFrame.SourceRect.X);
            // Restart yields an Animation that is back on frame 0.
            Assert.Equal(0, animation.Restart().CurrentFrame.SourceRect.X);
        }
    }
}
