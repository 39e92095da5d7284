/*
 * Tests Raldavan's general helpers one by one: the three random number generators, and
 * breadth-first search over graphs given as neighbour functions. It also covers KeyboardHelper's
 * clicked and pressed states, PropertyRectangleRef, and the shared id space of the resource
 * providers. The keyboard and resource tests start a TestGame for MonoGame's keyboard state and
 * graphics device. TestGame's Hold and Release change the keys MonoGame reports, and
 * KeyboardHelper.UpdateState must run before the new state shows; the other tests need no game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Raldavan.Game;
using Raldavan.Game.Algo;
using Raldavan.Game.GUI;
using Raldavan.Game.Input;
using Raldavan.Game.Utils;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>Raldavan's random numbers, graph search, input, property and resource helpers.</summary>
    public class UtilsTests
    {
        /// <summary>
        /// Reseeds before drawing, so two calls with the same seed should return the same 300
        /// values. The bounds are inclusive, since the test expects both 3 and 7 to occur.
        /// </summary>
        private static int[] Draw(IRandomNumberGenerator random, int seed, int min, int max)
        {
            random.SetRandseed(seed);
            return Enumerable.Range(0, 300).Select(i => random.Generate(min, max)).ToArray();
        }

        /// <summary>
        /// Each row pairs a default-constructed generator, which Draw reseeds, with one seeded by
        /// its constructor and used as it comes; the xorshift generator takes two seed values.
        /// </summary>
        public static IEnumerable<object[]> Generators()
        {
            yield return new object[] { new LCGRandomNumberGenerator(), new LCGRandomNumberGenerator(11) };
            yield return new object[] { new NativeRandomNumberGenerator(), new NativeRandomNumberGenerator(11) };
            yield return new object[] { new XorShiftPlusRandomNumberGenerator(), new XorShiftPlusRandomNumberGenerator(11, 11) };
        }

        [Theory]
        [MemberData(nameof(Generators))]
        public void EachGeneratorRepeatsItsSequenceForASeedAndStaysWithinMinAndMax(IRandomNumberGenerator random, IRandomNumberGenerator seeded)
        {
            var first = Draw(random, 11, 3, 7);
            Assert.Equal(first, Draw(random, 11, 3, 7));
            // A different seed must change at least one of the 300 values.
            Assert.NotEqual(first, Draw(random, 12, 3, 7));
            // Each of the five values from 3 to 7 must occur at least once in 300 draws.
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, first.Distinct().OrderBy(v => v));
            // Zero and negative seeds give a full spread within the range too.
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Draw(random, 0, 3, 7).Distinct().OrderBy(v => v));
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Draw(random, -11, 3, 7).Distinct().OrderBy(v => v));
            // The constructor-seeded generator is never reseeded, so only its range is checked.
            var fresh = Enumerable.Range(0, 300).Select(i => seeded.Generate(3, 7)).ToArray();
            Assert.All(fresh, v => Assert.InRange(v, 3, 7));
        }

        [Fact]
        public void BreadthFirstSearchFindsAShortestPathAndTraversesByDistance()
        {
            // 0 - 1 - 2 - 3 and a shortcut 0 - 4 - 3; 5 stands alone.
            var edges = new Dictionary<int, int[]> { { 0, new[] { 1, 4 } }, { 1, new[] { 0, 2 } }, { 2, new[] { 1, 3 } },
                { 3, new[] { 2, 4 } }, { 4, new[] { 0, 3 } }, { 5, new int[0] } };
            var graph = new AnonymousGraph<int>(n => edges[n]);
            var bfs = new BFS<int>();
            // The shortcut through 4 takes two edges against three through 1 and 2, so the path is
            // 0, 4, 3, with both ends included.
            Assert.Equal(new[] { 0, 4, 3 }, bfs.FindPath(0, 3, graph));
            // When the start equals the goal, the path is just that node, returned without asking
            // for neighbours, since this graph throws on any call.
            Assert.Equal(new[] { 2 }, bfs.FindPath(2, 2, new AnonymousGraph<int>(n => { throw new InvalidOperationException(); })));
            // Node 5 has no edges, so no path exists and null comes back.
            Assert.Null(bfs.FindPath(0, 5, graph));

            var steps = new List<KeyValuePair<int, int>>();
            bfs.Traverse(1, graph, (node, step) => steps.Add(new KeyValuePair<int, int>(node, step)));
            // From 1, distance one reaches 0 and 2 in the order of 1's neighbours; distance two
            // then reaches 4 via 0 and 3 via 2. Node 3 is also a neighbour of 4 but is reported
            // only once.
            Assert.Equal(new[] { 1, 0, 2, 4, 3 }, steps.Select(s => s.Key));
            Assert.Equal(new[] { 0, 1, 1, 2, 2 }, steps.Select(s => s.Value));
            // A null neighbour function is rejected.
            Assert.Throws<ArgumentNullException>(() => new AnonymousGraph<int>(null));
        }

        [Fact]
        public void AKeyIsClickedOnlyInTheFrameItGoesDownAndPressedWhileHeld()
        {
            using (var game = TestGame.Start())
            {
                // Resetting first clears any key state left over from earlier frames or tests.
                KeyboardHelper.ResetState();
                game.Hold(Keys.A);
                KeyboardHelper.UpdateState();
                // In the first update after the key goes down, it is both clicked and pressed.
                Assert.True(KeyboardHelper.IsClicked(Keys.A) && KeyboardHelper.IsPressed(Keys.A));
                KeyboardHelper.UpdateState();
                // One update later the key is still held, so it is pressed but no longer clicked.
                Assert.False(KeyboardHelper.IsClicked(Keys.A));
                Assert.True(KeyboardHelper.IsPressed(Keys.A));

                // After a reset the held key counts as newly down, so it is clicked again.
                KeyboardHelper.ResetState();
                KeyboardHelper.UpdateState();
                Assert.True(KeyboardHelper.IsClicked(Keys.A));

                game.Release(Keys.A);
                KeyboardHelper.UpdateState();
                Assert.False(KeyboardHelper.IsPressed(Keys.A));
                // Releasing the key and pressing it again makes a new click.
                game.Hold(Keys.A);
                KeyboardHelper.UpdateState();
                Assert.True(KeyboardHelper.IsClicked(Keys.A));
                // Releasing at the end keeps the key out of the process-wide key list for later
                // tests.
                game.Release(Keys.A);
            }
        }

        [Fact]
        public void EachEdgeOfAPropertyRectangleRefWritesTheWholeRectangleBack()
        {
            var target = new GUIObject { Frame = new Rectangle(1, 2, 3, 4) };
            var edges = new PropertyRectangleRef(target, "Frame");
            // Setting one edge writes a whole new rectangle to Frame, keeping the other three
            // values.
            edges.X = 10;
            Assert.Equal(new Rectangle(10, 2, 3, 4), target.Frame);
            edges.Y = 20;
            edges.Width = 30;
            edges.Height = 40;
            Assert.Equal(new Rectangle(10, 20, 30, 40), target.Frame);
        }

        [Fact]
        public void ResourceIdsFromAddResourceFindWhatWasAdded()
        {
            using (var game = TestGame.Start())
            {
                // All three providers share this ResourcesProvider, so their ids come from a
                // single sequence.
                var resources = new ResourcesProvider();
                var texture = GuiTests.Flat(game.GraphicsDevice, 1, 1, Color.White);
                var images = new ImagesProvider(resources);
                var audio = new AudioProvider(resources);
                // Takes a sound effect from the started game's own audio provider.
                var effect = GameState.Instance.AudioProvider.FindSoundEffect(Data.Game.Audio.Vapor);

                // Ids start at 1 with the string, and the image and the sound are added after it.
                Assert.Equal(1, resources.AddResource("text"));
                int image = images.AddImage(texture);
                int sound = audio.AddSoundEffect(effect);
                Assert.Same(texture, images.FindImage(image));
                Assert.Same(effect, audio.FindSoundEffect(sound));
                Assert.Equal("text", resources.FindResource<string>(1));

                // With three resources added, ids 0 and 4 are out of range.
                Assert.Throws<ArgumentOutOfRangeException>(() => resources.FindResource<string>(0));
                Assert.Throws<ArgumentOutOfRangeException>(() => resources.FindResource<string>(4));
                // Asking for a string at the image's id fails the cast. The overload with a
                // default instead returns the default, both for a wrong type and for an unknown
                // id.
                Assert.Throws<InvalidCastException>(() => resources.FindResource<string>(image));
                Assert.Equal("none", resources.FindResource(image, "none"));
                Assert.Equal("none", resources.FindResource(9, "none"));
                // The test expects the images provider to reject id 1, which holds the string.
                Assert.Throws<ArgumentOutOfRangeException>(() => images.FindImage(1));
                // A null resources provider is rejected.
                Assert.Throws<ArgumentNullException>(() => new AudioProvider(null));
            }
        }
    }
}
