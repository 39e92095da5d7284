using Microsoft.Xna.Framework;
using Raldavan.Game;
using Raldavan.Game.Graphics;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>A scene that counts what the scene manager does to it.</summary>
    public class CountingScene : SceneTemplate
    {
        public int Loads, Unloads, Updates, Draws;

        public CountingScene() : base(new SceneRenderer(new ScreenSize(64, 32), ERenderStrategy.NoScale)) { }

        protected override void OnDraw(SpriteBatchEx spriteBatch) { Draws++; }
        protected override void OnUpdate() { Updates++; }
        protected override void OnLoad() { Loads++; }
        protected override void OnUnload() { Unloads++; }
    }

    /// <summary>Raldavan's scene stack, transitions and render strategies.</summary>
    public class SceneTests
    {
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

                scenes.Push(first);
                scenes.Update(Frame(0));
                scenes.Push(second);
                scenes.Update(Frame(0));
                Assert.Same(second, scenes.CurrentScene);
                Assert.Equal(1, first.Unloads);

                scenes.Pop();
                scenes.Update(Frame(0));
                Assert.Same(first, scenes.CurrentScene);
                Assert.Equal(2, first.Loads);
                Assert.Equal(1, second.Unloads);
            }
        }
    }
}
