/*
 * Drives the level select screen reached with Enter from the title, where Easy is selected by
 * default, so the stored Easy progress decides which levels are open. The grid's buttons are read
 * from the scene's private _menu field. Selected returns the label of the single selected button
 * and fails if there is none or more than one.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Raldavan.Game;
using Raldavan.Game.GUI;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>Level select: the paged grid of levels for one difficulty.</summary>
    public class LevelSelectTests
    {
        private static IList<TextButton> Buttons(TestGame game)
        {
            return TestGame.Field<IList<TextButton>>(game.Scenes.CurrentScene, "_menu");
        }

        private static string Selected(TestGame game)
        {
            return Buttons(game).Single(b => b.ControlState == GUIControlState.Selected).Label.Text;
        }

        [Fact]
        public void UnlockedLevelsAreEnabledAndTheSelectionTurnsPagesUpToTheNextLevel()
        {
            using (var game = TestGame.Start())
            {
                // Storing 42 as the next Easy level opens levels 1 to 42. The page of 40 that
                // holds 42 runs from 41 to 80, and only 41 and 42 on it are enabled.
                GameState.Instance.FlatStorage.Set(Data.Common.Constants.Settings_NextLevel_Easy, 42);
                game.Press(Keys.Enter);
                game.Settle();
                var buttons = Buttons(game);

                Assert.Equal(40, buttons.Count);
                Assert.Equal("42", Selected(game));
                Assert.Equal("41", buttons[0].Label.Text);
                Assert.Equal("80", buttons[39].Label.Text);
                Assert.Equal(GUIControlState.Normal, buttons[0].ControlState);
                Assert.All(buttons.Skip(2), b => Assert.Equal(GUIControlState.Disabled, b.ControlState));
                // Locked buttons get a transparent tint, so they cannot be seen.
                Assert.Equal(Color.Transparent, buttons[2].GetTintColorForState(GUIControlState.Disabled));
                // A 4 by 10 grid, left to right, then down.
                Assert.True(buttons[1].Frame.X > buttons[0].Frame.X && buttons[4].Frame.Y > buttons[0].Frame.Y);
                Assert.Equal(buttons[0].Frame.X, buttons[4].Frame.X);

                // Down from 42 stays put because 43 is locked. Up twice steps 42, 41, 40, and
                // reaching 40 turns to the first page, where all of 1 to 40 are open.
                game.Press(Keys.Down);
                Assert.Equal("42", Selected(game));
                game.Press(Keys.Up);
                game.Press(Keys.Up);
                Assert.Equal("40", Selected(game));
                Assert.Equal("1", buttons[0].Label.Text);
                Assert.DoesNotContain(buttons, b => b.ControlState == GUIControlState.Disabled);
                // One step down from 40 turns back to the page that starts at 41.
                game.Press(Keys.Down);
                Assert.Equal("41", Selected(game));
                Assert.Equal("41", buttons[0].Label.Text);

                game.Press(Keys.Enter);
                game.Settle();
                var level = Assert.IsType<GameScene>(game.Scenes.CurrentScene);
                Assert.Equal(41, TestGame.Field<int>(level, "_levelId"));
            }
        }

        [Fact]
        public void WithNothingStoredOnlyLevelOneIsOpenAndEscapeGoesBackToTheTitle()
        {
            using (var game = TestGame.Start())
            {
                // With nothing stored only level 1 is open, so neither Up nor Down moves the
                // selection.
                game.Press(Keys.Enter);
                game.Settle();
                Assert.Equal("1", Selected(game));
                Assert.All(Buttons(game).Skip(1), b => Assert.Equal(GUIControlState.Disabled, b.ControlState));
                game.Press(Keys.Up);
                Assert.Equal("1", Selected(game));
                game.Press(Keys.Down);
                Assert.Equal("1", Selected(game));

                // Escape passes through a fade transition scene before the title becomes current
                // again.
                game.Press(Keys.Escape);
                Assert.IsType<FadeSceneTransition>(game.Scenes.CurrentScene);
                game.Settle();
                Assert.IsType<MainScene>(game.Scenes.CurrentScene);
            }
        }
    }
}
