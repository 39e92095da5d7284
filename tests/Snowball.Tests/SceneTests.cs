/*
 * Drives Raldavan's SceneManager with CountingScene, whose counters record each load, unload,
 * update and draw the manager causes, and checks those counts after each step. Push, Pop and
 * Replace only queue a change, and the tests call Update to apply it. With a transition, further
 * Updates must carry the fade past its end before the new scene becomes current. Tests that need a
 * graphics device or the title scene start a TestGame inside using so that it is disposed; the
 * render strategy test needs neither.
 */
using Microsoft.Xna.Framework;
using Raldavan.Game;
using Raldavan.Game.Graphics;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>A scene that counts what the scene manager does to it.</summary>
    public class CountingScene : SceneTemplate
    {
        /// <summary>
        /// One public counter per override, each starting at zero.
        /// </summary>
        public int Loads, Unloads, Updates, Draws;

        /// <summary>
        /// The scene is 64 by 32 with NoScale, which matches the 64 × 32 pixel buffer the fade test
        /// reads back.
        /// </summary>
        public CountingScene() : base(new SceneRenderer(new ScreenSize(64, 32), ERenderStrategy.NoScale)) { }

        protected override void OnDraw(SpriteBatchEx spriteBatch) { Draws++; }
        protected override void OnUpdate() { Updates++; }
        protected override void OnLoad() { Loads++; }
        protected override void OnUnload() { Unloads++; }
    }

    /// <summary>Raldavan's scene stack, transitions and render strategies.</summary>
    public class SceneTests
    {
        /// <summary>
        /// Only the elapsed time matters to these tests; the total time stays zero.
        /// </summary>
        private static GameTime Frame(double seconds)
        {
            return new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void PushThenPopWithoutTransitionsBringsTheCoveredSceneBack()
        {
            using (var game = TestGame.Start())
            {
                var scenes = new SceneManager(GameState.Instance, game);
                var first = new CountingScene();
                var second = new CountingScene();

                // A change shows only after the Update that follows it, so every Push, Pop and
                // Replace here is paired with an Update.
                scenes.Push(first);
                scenes.Update(Frame(0));
                scenes.Push(second);
                scenes.Update(Frame(0));
                Assert.Same(second, scenes.CurrentScene);
                // Covering a scene unloads it, and popping back to it loads it again, which is why
                // first ends up with two loads.
                Assert.Equal(1, first.Unloads);

                scenes.Pop();
                scenes.Update(Frame(0));
                Assert.Same(first, scenes.CurrentScene);
                Assert.Equal(2, first.Loads);
                Assert.Equal(1, second.Unloads);

                // Replace swaps out the current scene without keeping first beneath it, so first
                // unloads a second time and second loads again.
                scenes.Replace(second);
                scenes.Update(Frame(0));
                Assert.Same(second, scenes.CurrentScene);
                Assert.Equal(2, first.Unloads);
                Assert.Equal(2, second.Loads);

                // Popping the only scene leaves the stack empty, and the next Update is expected
                // to throw.
                scenes.Pop();
                Assert.Throws<System.InvalidOperationException>(() => scenes.Update(Frame(0)));
            }
        }

        [Fact]
        public void TransitionsFadeThroughTheirColourAndHandOverWhenTheyFinish()
        {
            using (var game = TestGame.Start())
            {
                var scenes = new SceneManager(GameState.Instance, game);
                var batch = new SpriteBatchEx(game.GraphicsDevice);
                var first = new CountingScene();
                var second = new CountingScene();
                scenes.Replace(first);
                scenes.Update(Frame(0));

                // SetFadeColor returns the transition itself, so the push receives the red fade
                // built on the incoming scene's renderer.
                scenes.Push(second, new FadeSceneTransition(second.Renderer).SetFadeColor(Color.Red));
                scenes.Update(Frame(0));
                // While the fade runs, the transition object is the current scene, and the
                // incoming scene has already been loaded.
                var fade = Assert.IsType<FadeSceneTransition>(scenes.CurrentScene);
                Assert.Equal(1, second.Loads);
                scenes.Update(Frame(0.25));
                scenes.Draw(batch);
                // Halfway the overlay is opaque, and the incoming scene has been drawn once.
                var pixels = new Color[64 * 32];
                scenes.RenderTarget.GetData(pixels);
                Assert.All(pixels, p => Assert.Equal(Color.Red, p));
                Assert.Equal(1, second.Draws);
                // The covered scene stays loaded until the fade hands over.
                Assert.Equal(0, first.Unloads);

                // With the default duration, the 0.25 + 0.3 = 0.55 seconds so far end the fade.
                // The zero-length Update after it makes second current and unloads first.
                scenes.Update(Frame(0.3));
                scenes.Update(Frame(0));
                Assert.Same(second, scenes.CurrentScene);
                Assert.Equal(1, first.Unloads);
                // Across all the updates since the push, second's OnUpdate ran only once.
                Assert.Equal(1, second.Updates);

                // With a 1.0 second fade, the fade is still running after 0.9 seconds: first is
                // already loaded again and second is not yet unloaded. Another 0.2 seconds brings
                // the total to 1.1 and ends the fade.
                scenes.Pop(new FadeSceneTransition(first.Renderer, 1.0));
                scenes.Update(Frame(0.9));
                Assert.IsType<FadeSceneTransition>(scenes.CurrentScene);
                Assert.Equal(2, first.Loads);
                Assert.Equal(0, second.Unloads);
                scenes.Update(Frame(0.2));
                scenes.Update(Frame(0));
                Assert.Same(first, scenes.CurrentScene);
                Assert.Equal(1, second.Unloads);

                scenes.Replace(second, new FadeSceneTransition(second.Renderer));
                // One second is enough to end a fade of the default duration.
                scenes.Update(Frame(1));
                scenes.Update(Frame(0));
                Assert.Same(second, scenes.CurrentScene);
                Assert.Equal(2, first.Unloads);

                // With no transition pending, FinishTransition followed by Update is expected to
                // throw.
                scenes.FinishTransition();
                Assert.Throws<System.InvalidOperationException>(() => scenes.Update(Frame(0)));
            }
        }

        [Fact]
        public void RenderStrategiesPlaceTheSceneInTheViewport()
        {
            var viewport = new Size(800, 600);
            var scene = new Size(576, 1024);
            var factory = new DefaultRenderStrategyFactory();
            // ScaleToFitRatio keeps the scene's shape. The scale is 600/1024 ≈ 0.586, so the width
            // is 576 × 0.586 ≈ 337, centred at (800 − 337)/2 ≈ 231, at the full height of 600.
            Assert.Equal(new Rectangle(231, 0, 337, 600), factory.Create(ERenderStrategy.ScaleToFitRatio).CalcFrame(viewport, scene));
            // ScaleToFit ignores the aspect ratio and fills the whole viewport.
            Assert.Equal(new Rectangle(0, 0, 800, 600), factory.Create(ERenderStrategy.ScaleToFit).CalcFrame(viewport, scene));
            // NoScale keeps the scene's own size at the origin, even though the scene is taller
            // than the viewport.
            Assert.Equal(new Rectangle(0, 0, 576, 1024), factory.Create(ERenderStrategy.NoScale).CalcFrame(viewport, scene));
            // 7 names no strategy, so Create throws.
            Assert.Throws<System.NotSupportedException>(() => factory.Create((ERenderStrategy)7));
        }

        [Fact]
        public void ViewportPointsMapIntoTheCurrentScenesFrame()
        {
            using (var game = TestGame.Start())
            {
                // The title scene, 576 by 1024, fills (231, 0, 337, 600) of the 800 by 600 window.
                Assert.Equal(Vector2.Zero, game.Scenes.ViewportToScenePoint(new Vector2(231, 0)));
                // The frame's far corner (231 + 337, 0 + 600) maps back to the scene's size: (568
                // − 231) × 576/337 = 576 and 600 × 1024/600 = 1024, compared to three decimal
                // places.
                var corner = game.Scenes.ViewportToScenePoint(new Vector2(568, 600));
                Assert.Equal(576, corner.X, 3);
                Assert.Equal(1024, corner.Y, 3);
            }
        }
    }
}
