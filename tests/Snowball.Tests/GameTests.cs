/*
 * End-to-end checks of the running game from its first scene: content loading and window setup,
 * the title screen layout, keyboard navigation of the title menu, and the full-screen toggle. Each
 * fact starts a fresh TestGame and sends keys with Press. It reads private fields by name through
 * TestGame.Field, so renaming those fields breaks these tests.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Raldavan.Game;
using Raldavan.Game.GUI;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>The game as a player drives it: the title scene and full screen.</summary>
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
                // The back buffer is 800×600 even though the scene art is 576 wide; the GUI tests
                // map scene points into this window.
                Assert.Equal(800, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(600, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.True(game.GraphicsManager.IsFullScreen);
            }
        }

        [Fact]
        public void TitleShowsTheTitleImageAndThreeEntriesWithEasySelected()
        {
            using (var game = TestGame.Start())
            {
                var root = TestGame.Field<IGUIManager>(game.Scenes.CurrentScene, "_guiManager").Root;
                var title = root.Children.OfType<ImageView>().Single();
                Assert.Same(GameState.Instance.ImagesProvider.FindImage(Data.Main.Images.Title), title.Image);
                // 288 is half of the 576-wide scene, so the title is centred horizontally.
                Assert.Equal(new Point(288, 200), title.Frame.Center);
                var author = root.Children.OfType<Label>().Single();
                Assert.Equal("@snowdev", author.Text);
                // The author line sits on the bottom edge of the 1024-high scene.
                Assert.Equal(1024, author.Frame.Bottom);

                // The menu entries are TextButtons, and the cast gives access to their labels.
                var menu = TestGame.Field<IList<Button>>(game.Scenes.CurrentScene, "_menu").Cast<TextButton>().ToList();
                Assert.Equal(new[] { "EASY", "I AM SERIOUS", "NO MISTAKES!" }, menu.Select(b => b.Label.Text));
                // Top to bottom, one button height apart, all drawn.
                Assert.Equal(new[] { 0, 100, 200 }, menu.Select(b => b.Frame.Y));
                Assert.All(menu, b => Assert.Contains(b, b.Parent.Children));
                // The author line is drawn over the bottom button.
                Assert.True(root.Children.IndexOf(author) > root.Children.IndexOf(menu[0].Parent));
                // Easy, the first entry, is the one selected when the scene opens.
                Assert.Equal(new[] { GUIControlState.Selected, GUIControlState.Normal, GUIControlState.Normal },
                    menu.Select(b => b.ControlState));
            }
        }

        [Fact]
        public void EscapeEndsTheGameUpAndDownWrapThroughTheMenuAndEnterOpensLevelSelectForTheSelection()
        {
            using (var game = TestGame.Start())
            {
                game.Press(Keys.Escape);
                // Escape is checked through the _shouldExit flag rather than by the game closing.
                Assert.True(TestGame.Field<bool>(game, "_shouldExit"));

                var menu = TestGame.Field<IList<Button>>(game.Scenes.CurrentScene, "_menu");
                System.Func<int> selected = () => menu.IndexOf(menu.Single(b => b.ControlState == GUIControlState.Selected));

                // Up from the first entry wraps to the last (2), and Down from the last wraps back
                // to the first (0).
                game.Press(Keys.Up);
                Assert.Equal(2, selected());
                game.Press(Keys.Down);
                Assert.Equal(0, selected());
                game.Press(Keys.Down);
                game.Press(Keys.Down);
                Assert.Equal(2, selected());
                game.Press(Keys.Up);
                Assert.Equal(1, selected());

                // Entry 1 is "I AM SERIOUS", so Enter leads to level select with the Serious
                // difficulty once Settle has let the scene change run.
                game.Press(Keys.Enter);
                game.Settle();
                var levelSelect = Assert.IsType<LevelSelectScene>(game.Scenes.CurrentScene);
                Assert.Equal(ELevelDifficulty.Serious, TestGame.Field<ELevelDifficulty>(levelSelect, "_difficulty"));
            }
        }

        [Fact]
        public void OnePressOfFFlipsFullScreenOnceHoweverLongItIsHeld()
        {
            using (var game = TestGame.Start())
            {
                // The toggle reacts to the press, not to each held frame: holding for two frames
                // flips it off once, and holding for three flips it back on once.
                game.Press(Keys.F, frames: 2);
                Assert.False(game.GraphicsManager.IsFullScreen);
                game.Press(Keys.F, frames: 3);
                Assert.True(game.GraphicsManager.IsFullScreen);
            }
        }
    }
}
