using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game;
using Xunit;

namespace Snowball.Tests
{
    public class GameTests
    {
        [Fact]
        public void StartLoadsTheContentAndOpensTheTitleScene()
        {
            using (var game = TestGame.Start())
            {
                Assert.IsType<MainScene>(game.Scenes.CurrentScene);
                var resources = GameState.Instance.ResourcesProvider;
                Assert.Equal(576, resources.FindResource<Texture2D>(Data.Main.Images.Background).Width);
                Assert.NotNull(resources.FindResource<SpriteFont>(Data.Common.Fonts.Large));
                Assert.Equal(800, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(600, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.True(game.GraphicsManager.IsFullScreen);
            }
        }
    }
}
