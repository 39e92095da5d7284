/*
 * Plays levels through key input and checks the ball's movement, health, scrolling, the
 * end-of-level menus and the saved progress. The ball entity, its tile, the scroll value, tweens,
 * sounds and menus are read from the GameScene's private fields by name. As used here, StartLevel
 * enters a level at a difficulty, Hold and Release keep a key down across Step calls, and Press
 * taps a key once. Progress is stored per difficulty in FlatStorage under the Settings_NextLevel
 * keys.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Raldavan.Game;
using Raldavan.Game.ECS;
using Raldavan.Game.GUI;
using Raldavan.Game.Graphics;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>Playing a level, winning, losing and leaving it.</summary>
    public class PlayTests
    {
        private static Entity Ball(GameScene scene) { return TestGame.Field<Entity>(scene, "_snowball"); }

        private static float BallX(GameScene scene) { return Ball(scene).Find<Transform2DComponent>().Location.X; }

        private static Animation BallAnimation(GameScene scene) { return Ball(scene).Find<AnimationComponent>().Animation; }

        private static HealthComponent Health(GameScene scene) { return Ball(scene).Find<HealthComponent>(); }

        /// <summary>
        /// Walks the whole GUI tree depth-first from the root and yields each Label's text in
        /// traversal order, so callers sort the texts before comparing them.
        /// </summary>
        private static IEnumerable<string> Texts(GameScene scene)
        {
            var stack = new Stack<GUIObject>(new[] { TestGame.Field<IGUIManager>(scene, "_guiManager").Root });
            while (stack.Count > 0)
            {
                var item = stack.Pop();
                if (item is Label) yield return ((Label)item).Text;
                foreach (var child in item.Children) stack.Push(child);
            }
        }

        /// <summary>
        /// Returns the label text of the single selected entry in the end-of-level menu.
        /// </summary>
        private static string SelectedEntry(GameScene scene)
        {
            var menu = TestGame.Field<IList<Button>>(scene, "_doneMenu");
            return ((TextButton)menu.Single(b => b.ControlState == GUIControlState.Selected)).Label.Text;
        }

        [Fact]
        public void LeftAndRightMoveTheBallOneColumnIn02SecondsAndStopAtTheEdges()
        {
            using (var game = TestGame.Start())
            {
                var scene = game.StartLevel();
                // The ball's columns are 96 apart and it starts at 96; holding Left there for 0.1
                // s leaves it in place at the edge.
                Assert.Equal(96, BallX(scene));

                game.Hold(Keys.Left);
                game.Step(0.1);
                game.Release(Keys.Left);
                game.Step(0.1);
                Assert.Equal(96, BallX(scene));

                // A short hold of Right carries the ball two columns, to 192 and then 288, each
                // reached after a 0.1 s step, with the right-turn animation. Once the ball is
                // still it switches to the forward animation.
                game.Hold(Keys.Right);
                game.Step();
                game.Release(Keys.Right);
                game.Step(0.1);
                Assert.Equal(192, BallX(scene));
                Assert.Same(TestGame.Field<Animation>(scene, "_snowballRightAnimation"), BallAnimation(scene));
                game.Step(0.1);
                Assert.Equal(288, BallX(scene));
                game.Step(0.1);
                Assert.Equal(288, BallX(scene));
                Assert.Same(TestGame.Field<Animation>(scene, "_snowballForwardAnimation"), BallAnimation(scene));

                // Held for four 0.1 s steps, the ball goes from 288 to 480, which is two columns
                // in 0.4 s.
                game.Hold(Keys.Right);
                game.Step(0.1);
                game.Step(0.1);
                game.Step(0.1);
                game.Step(0.1);
                game.Release(Keys.Right);
                Assert.Equal(480, BallX(scene));

                // Moving left uses the left-turn animation and, like the move right, covers two
                // columns: 480 to 384 to 288.
                game.Hold(Keys.Left);
                game.Step();
                game.Release(Keys.Left);
                game.Step(0.1);
                Assert.Equal(384, BallX(scene));
                Assert.Same(TestGame.Field<Animation>(scene, "_snowballLeftAnimation"), BallAnimation(scene));
                game.Step(0.1);
                Assert.Equal(288, BallX(scene));
            }
        }

        [Theory]
        [InlineData(ELevelDifficulty.Easy, 145)]
        [InlineData(ELevelDifficulty.Serious, 123)]
        [InlineData(ELevelDifficulty.NoMistake, 100)]
        public void TheDifficultySetsTheStartingHealth(ELevelDifficulty difficulty, int health)
        {
            using (var game = TestGame.Start())
            {
                var scene = game.StartLevel(difficulty);
                // Every difficulty plays the same 100-row level; only the starting health differs,
                // and the ball starts at full health.
                Assert.Equal(100, TestGame.Field<Level>(scene, "_level").Height);
                Assert.Equal(health, Health(scene).MaxHealth);
                Assert.Equal(health, Health(scene).Health);
            }
        }

        [Fact]
        public void EnteringATileCostsHealthByItsTypeAndTheBallSpeedsUpAsHealthFalls()
        {
            using (var game = TestGame.Start())
            {
                var scene = game.StartLevel();
                var level = TestGame.Field<Level>(scene, "_level");
                var health = Health(scene);
                var seen = new HashSet<EFieldType>();
                bool sideways = false;
                int expected = health.Health;
                // The tile and scroll value are sampled before moving, so each tile change can be
                // costed against the previous tile.
                var last = TestGame.Field<Point>(scene, "_snowballTileLocation");
                double scroll = TestGame.Field<double>(scene, "_scrollValue");

                // The bottom rows are ice: the step sideways within a row is free.
                game.Hold(Keys.Right);
                game.Step(0.02);
                game.Release(Keys.Right);
                // At full health the 0.02 s step scrolls 0.02 × 2 × 192 = 7.68 units.
                Assert.Equal(scroll - 0.02 * 2 * 192, TestGame.Field<double>(scene, "_scrollValue"), 6);
                Assert.Equal(SoundState.Playing, TestGame.Field<SoundEffectInstance>(scene, "_vaporSnowSE").State);

                while (health.HealthRatio > 0.6f)
                {
                    // Finer 0.02 s steps are used while the ball is below row 97 (Y > 97), and
                    // 0.05 s steps after that.
                    game.Step(last.Y > 97 ? 0.02 : 0.05);
                    var now = TestGame.Field<Point>(scene, "_snowballTileLocation");
                    if (now != last)
                    {
                        var type = Level.TypeForField(level.FieldAt(now.X, now.Y));
                        seen.Add(type);
                        sideways |= now.Y == last.Y;
                        // Costs are indexed by the enum value, in the order Ice, Magma, Grass that
                        // the final sorted check expects: 1, 15 and 4. A move within a row onto
                        // ice costs 0. Health must match the running total after every step.
                        expected -= type == EFieldType.Ice && now.Y == last.Y ? 0 : new[] { 1, 15, 4 }[(int)type];
                        if (type == EFieldType.Magma)
                        {
                            // Each magma tile the ball enters starts the hit tween.
                            Assert.False(TestGame.Field<ITween>(scene, "_hitTween").IsStopped());
                        }
                        last = now;
                    }
                    Assert.Equal(expected, health.Health);
                }
                Assert.Equal(new[] { EFieldType.Ice, EFieldType.Magma, EFieldType.Grass }, seen.OrderBy(t => t));
                Assert.True(sideways);
                Assert.True(health.IsAlive());

                // Faster than the 2 fields a second of full health.
                scroll = TestGame.Field<double>(scene, "_scrollValue");
                game.Step(0.05);
                // Lower health must show as a scroll of more than the full-health 0.05 × 2 × 192 =
                // 19.2, with a margin of 1.
                Assert.True(scroll - TestGame.Field<double>(scene, "_scrollValue") > 0.05 * 2 * 192 + 1);

                // The health bar, 400 wide at full health, keeps the centre slice.
                var pixels = new Color[576 * 1024];
                game.Scenes.RenderTarget.GetData(pixels);
                // The bar is read from row 45 of the scene's render target. At a ratio of 0.55,
                // for example, it is 220 pixels wide and starts at (576 − 220) / 2 = 178.
                int width = (int)(400 * health.HealthRatio);
                var bar = Enumerable.Range(0, 576).Where(x => pixels[45 * 576 + x] == new Color(220, 40, 40)).ToList();
                Assert.Equal(width, bar.Count);
                Assert.Equal((576 - width) / 2, bar[0]);
            }
        }

        [Fact]
        public void PassingTheTopSavesTheNextLevelAndItsMenuContinuesOrQuits()
        {
            using (var game = TestGame.Start())
            {
                var scene = game.StartLevel();
                // A 100 s step takes the ball past the top, which stores level 2 as the next level
                // and shows the end menu.
                game.Step(100);
                Assert.Equal(2, GameState.Instance.FlatStorage.Get(Data.Common.Constants.Settings_NextLevel_Easy, 0));
                Assert.Equal(new[] { "2.", "CONTINUE", "EASY", "NEXT", "QUIT" }, Texts(scene).Where(t => t != "").OrderBy(t => t));

                // The overlay slides down from above over half a second.
                var overlay = TestGame.Field<IGUIManager>(scene, "_guiManager").Root.Children.Last();
                // The overlay moves linearly from −1024 to 0 over 0.5 s: it is at −512 after 0.25
                // s and held at 0 after 0.55 s.
                Assert.Equal(-1024, overlay.Frame.Y);
                game.Step(0.25);
                Assert.Equal(-512, overlay.Frame.Y);
                game.Step(0.3);
                Assert.Equal(0, overlay.Frame.Y);

                Assert.Equal("CONTINUE", SelectedEntry(scene));
                // The menu has two entries: Down from CONTINUE picks QUIT, and Up goes back to
                // CONTINUE.
                game.Press(Keys.Down);
                Assert.Equal("QUIT", SelectedEntry(scene));
                game.Press(Keys.Up);
                Assert.Equal("CONTINUE", SelectedEntry(scene));
                game.Press(Keys.Enter);
                game.Settle();
                scene = Assert.IsType<GameScene>(game.Scenes.CurrentScene);
                Assert.Equal(2, TestGame.Field<int>(scene, "_levelId"));

                // Winning level 2 saves 3, and QUIT then returns to level select.
                game.Step(100);
                Assert.Equal(3, GameState.Instance.FlatStorage.Get(Data.Common.Constants.Settings_NextLevel_Easy, 0));
                game.Press(Keys.Down);
                game.Press(Keys.Enter);
                game.Settle();
                Assert.IsType<LevelSelectScene>(game.Scenes.CurrentScene);

                // Winning a lower level again leaves the progress as it is.
                game.Press(Keys.Up);
                game.Press(Keys.Up);
                game.Press(Keys.Enter);
                game.Settle();
                scene = Assert.IsType<GameScene>(game.Scenes.CurrentScene);
                Assert.Equal(1, TestGame.Field<int>(scene, "_levelId"));
                game.Step(100);
                // Replaying a lower level does not lower the stored value, and the Serious value
                // stays at its default of 0 after Easy play.
                Assert.Equal(3, GameState.Instance.FlatStorage.Get(Data.Common.Constants.Settings_NextLevel_Easy, 0));
                Assert.Equal(0, GameState.Instance.FlatStorage.Get(Data.Common.Constants.Settings_NextLevel_Serious, 0));
            }
        }

        [Fact]
        public void RunningOutOfHealthOffersTryAgainWhichStartsTheSameLevelAnew()
        {
            using (var game = TestGame.Start())
            {
                var scene = game.StartLevel(ELevelDifficulty.NoMistake);
                // With 100 health on No Mistakes the ball dies before the top, so stepping runs
                // until the failure menu appears; a scroll above 0 shows the top was not reached.
                game.StepUntil(() => TestGame.Field<IList<Button>>(scene, "_doneMenu") != null);
                Assert.False(Health(scene).IsAlive());
                Assert.True(TestGame.Field<double>(scene, "_scrollValue") > 0);
                Assert.Equal(new[] { "1.", "NO MISTAKES!", "QUIT", "TRY AGAIN" }, Texts(scene).Where(t => t != "").OrderBy(t => t));
                Assert.Equal("TRY AGAIN", SelectedEntry(scene));

                // Try again builds a new GameScene for the same level, starting at full health.
                game.Press(Keys.Enter);
                game.Settle();
                var again = Assert.IsType<GameScene>(game.Scenes.CurrentScene);
                Assert.NotSame(scene, again);
                Assert.Equal(1, TestGame.Field<int>(again, "_levelId"));
                Assert.Equal(100, Health(again).Health);
            }
        }

        [Fact]
        public void EscapeDuringALevelGoesBackToLevelSelectWithARedFade()
        {
            using (var game = TestGame.Start())
            {
                game.StartLevel();
                // Escape during a level fades through red before level select shows.
                game.Press(Keys.Escape);
                var fade = Assert.IsType<FadeSceneTransition>(game.Scenes.CurrentScene);
                Assert.Equal(Color.Red, TestGame.Field<Color>(fade, "_fadeColor"));
                game.Settle();
                Assert.IsType<LevelSelectScene>(game.Scenes.CurrentScene);
            }
        }
    }
}
