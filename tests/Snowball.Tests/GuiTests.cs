/*
 * Checks of the GUI layer against a live game: how touches reach controls and produce clicks, and
 * how controls, tints and label alignment come out in pixels. Controls are placed in the 576×1024
 * space of the current scene, so touch points are converted into window coordinates before they
 * are fed in. Drawing is read back through GraphicsTests.Render. Each GUIManager is updated once
 * before the touches or drawing that follow.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Raldavan.Game;
using Raldavan.Game.GUI;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>Raldavan's GUI: touch routing, button clicks and drawing.</summary>
    public class GuiTests
    {
        /// <summary>
        /// Builds a texture of one solid colour, used as button and image art so that any drawn
        /// pixel can be matched by its colour.
        /// </summary>
        internal static Texture2D Flat(GraphicsDevice device, int width, int height, Color color)
        {
            var texture = new Texture2D(device, width, height);
            texture.SetData(Enumerable.Repeat(color, width * height).ToArray());
            return texture;
        }

        [Fact]
        public void ATouchReachesTheButtonUnderItAndAReleaseInsideClicks()
        {
            using (var game = TestGame.Start())
            {
                // A GUI of the title scene, which fills (231, 0, 337, 600) of the window.
                var gui = new GUIManager(game.Scenes.CurrentScene);
                var image = Flat(game.GraphicsDevice, 100, 80, Color.White);
                var panel = new Container { Frame = new Rectangle(100, 200, 300, 300) };
                // The panel at (100, 200) offsets its children, so in scene space the button sits
                // at (150, 300, 100, 80) and the disabled one at (150, 200, 100, 80).
                var button = new Button().LoadImages(image, image);
                button.Frame = new Rectangle(50, 100, 100, 80);
                var locked = new Button().LoadImages(image, image);
                locked.Frame = new Rectangle(50, 0, 100, 80);
                locked.ControlState = GUIControlState.Disabled;
                panel.AddChildren(button, locked);
                gui.Root.AddChild(panel);
                int clicks = 0;
                button.Click += (sender, args) => clicks++;
                locked.Click += (sender, args) => clicks++;
                gui.Update(new GameTime());

                // Scene (200, 340), inside the button at (150, 300, 100, 80) on screen.
                var inside = new Vector2(231 + 200 * 337 / 576f, 340 * 600 / 1024f);
                // Window X is 231 + sceneX × 337 / 576 and window Y is sceneY × 600 / 1024. Scene
                // point (400, 340) lies right of the button, and scene point (200, 240) lies
                // inside the disabled one.
                var outside = new Vector2(231 + 400 * 337 / 576f, 340 * 600 / 1024f);
                var onLocked = new Vector2(231 + 200 * 337 / 576f, 240 * 600 / 1024f);

                // Pressing selects the button, and the release inside then fires Click once and
                // returns the button to Normal.
                TestGame.Touch(1, TouchLocationState.Pressed, inside);
                gui.Update(new GameTime());
                Assert.Equal(GUIControlState.Selected, button.ControlState);
                gui.Update(new GameTime());
                TestGame.Touch(1, TouchLocationState.Released, inside);
                gui.Update(new GameTime());
                Assert.Equal(1, clicks);
                Assert.Equal(GUIControlState.Normal, button.ControlState);

                // Dragged out and released outside: the press is cancelled.
                TestGame.Touch(2, TouchLocationState.Pressed, inside);
                gui.Update(new GameTime());
                TestGame.Touch(2, TouchLocationState.Moved, outside);
                gui.Update(new GameTime());
                // Moving off keeps the button selected until the release, which clears it without
                // a click; clicks stays at 1 to the end of the fact.
                Assert.Equal(GUIControlState.Selected, button.ControlState);
                TestGame.Touch(2, TouchLocationState.Released, outside);
                gui.Update(new GameTime());
                Assert.Equal(GUIControlState.Normal, button.ControlState);

                TestGame.Touch(3, TouchLocationState.Pressed, onLocked);
                gui.Update(new GameTime());
                TestGame.Touch(3, TouchLocationState.Released, onLocked);
                gui.Update(new GameTime());
                // A press and release on a disabled button neither changes its state nor adds a
                // click.
                Assert.Equal(GUIControlState.Disabled, locked.ControlState);
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void ControlsDrawTheirImageAndTintForTheirStateAndLabelsAlignWithinTheirPadding()
        {
            using (var game = TestGame.Start())
            {
                var device = game.GraphicsDevice;
                var gui = new GUIManager(game.Scenes.CurrentScene);
                // The selected button draws red, which shows that LoadImages takes the normal
                // image first and the selected one second.
                var selected = new Button().LoadImages(Flat(device, 20, 20, Color.Lime), Flat(device, 20, 20, Color.Red));
                selected.ControlState = GUIControlState.Selected;
                var disabled = new Button().LoadImages(Flat(device, 20, 20, Color.Lime), Flat(device, 20, 20, Color.Red));
                // The frames place the controls side by side along the top: x 0 to 19, then 30 to
                // 49, then 60 to 79 once the text button is centred on (70, 10), then 90 to 99.
                disabled.Frame = new Rectangle(30, 0, 20, 20);
                disabled.ControlState = GUIControlState.Disabled;
                var tinted = (TextButton)new TextButton().LoadImages(Flat(device, 20, 20, Color.White), Flat(device, 20, 20, Color.White));
                tinted.SetColorForState(Color.Blue, GUIControlState.Normal);
                tinted.CenterFrame(new Vector2(70, 10));
                var view = new ImageView().LoadImage(Flat(device, 10, 10, Color.Yellow));
                view.Frame = new Rectangle(90, 0, 10, 10);
                var font = GameState.Instance.ResourcesProvider.FindResource<SpriteFont>(Data.Common.Fonts.Small);
                var label = new Label { Text = "W", Font = font, TextColor = Color.White, HorizontalAlignment = ETextAlignment.End,
                    VerticalAlignment = ETextAlignment.Begin, Padding = new EdgeInsetsRect(0, 5, 7, 0), Frame = new Rectangle(100, 100, 80, 60) };
                tinted.Label.Font = font;
                gui.Root.AddChildren(selected, disabled, tinted, view, label);
                gui.Update(new GameTime());
                // The text button's label fills its button, in the button's own coordinates.
                Assert.Equal(new Rectangle(0, 0, 20, 20), tinted.Label.Frame);

                var pixels = GraphicsTests.Render(device, gui.Draw);
                Assert.Equal(Color.Red, pixels[10 * 200 + 10]);
                // The disabled state tints the lime image down to (0, 128, 0), and the Normal tint
                // set on the white text button shows as pure blue.
                Assert.Equal(new Color(0, 128, 0), pixels[10 * 200 + 40]);
                Assert.Equal(Color.Blue, pixels[10 * 200 + 70]);
                Assert.Equal(Color.Yellow, pixels[5 * 200 + 95]);

                var size = font.MeasureString("W");
                // Rows from 60 down hold only the label, so the bright red pixels there belong to
                // the white glyph.
                var text = Enumerable.Range(0, pixels.Length).Where(i => pixels[i].R > 128 && i / 200 >= 60).ToList();
                Assert.NotEmpty(text);
                // The bounds show that the 7 insets the right edge and the 5 insets the top. With
                // End alignment the text ends by x 100 + 80 − 7 = 173, and with Begin it starts at
                // y 100 + 5 = 105.
                Assert.All(text, i => Assert.InRange(i % 200, 173 - size.X, 173));
                Assert.All(text, i => Assert.InRange(i / 200, 105, 105 + size.Y));
            }
        }
    }
}
