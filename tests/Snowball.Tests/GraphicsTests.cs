/*
 * Pixel-level checks of the drawing helpers: atlas cells drawn by the 2D render system, filled
 * rectangles and lines, atlas cell arithmetic, and the rectangle fit and inflate extensions.
 * Render draws into an off-screen 200×200 target and reads it back, so the pixel at (x, y) is
 * checked at index y × 200 + x. Sheet supplies a texture whose cells can be told apart by their
 * red channel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game;
using Raldavan.Game.ECS;
using Raldavan.Game.Graphics;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>Raldavan's drawing helpers, read back from render targets.</summary>
    public class GraphicsTests
    {
        /// <summary>Draws into a new 200x200 target and returns its pixels, row by row.</summary>
        internal static Color[] Render(GraphicsDevice device, System.Action<SpriteBatchEx> draw)
        {
            using (var target = new RenderTarget2D(device, 200, 200))
            using (var batch = new SpriteBatchEx(device))
            {
                device.SetRenderTarget(target);
                // Clearing to transparent means any pixel left undrawn compares equal to
                // Color.Transparent in the assertions.
                device.Clear(Color.Transparent);
                draw(batch);
                // Binding null sends drawing back to the back buffer before the target's pixels
                // are read.
                device.SetRenderTarget(null);
                var pixels = new Color[200 * 200];
                target.GetData(pixels);
                return pixels;
            }
        }

        /// <summary>A 32x16 texture of eight 8x8 cells, cell i coloured (i * 30, 0, 0).</summary>
        internal static Texture2D Sheet(GraphicsDevice device)
        {
            var texture = new Texture2D(device, 32, 16);
            var data = new Color[32 * 16];
            for (int i = 0; i < data.Length; i++)
            {
                // i % 32 / 8 is the cell column (0 to 3) and i / 32 / 8 is the cell row (0 to 1).
                // For example, pixel (10, 9) is i = 298, which is column 1, row 1, cell 5, red
                // 150.
                data[i] = new Color((i % 32 / 8 + i / 32 / 8 * 4) * 30, 0, 0);
            }
            texture.SetData(data);
            return texture;
        }

        [Fact]
        public void AnAtlasCellIsDrawnCentredOnItsLocation()
        {
            using (var game = TestGame.Start())
            {
                // Cell (1, 1) of the 8×8 grid is cell 5 of Sheet, with red 150. Drawn centred at
                // (100, 100), it covers x and y from 96 to 103, so 95 and 104 stay empty.
                var atlas = new Texture2DAtlas(Sheet(game.GraphicsDevice), 8, 8);
                var world = new World();
                world.AddSystem(new Render2DSystem());
                world.Spawn(new Transform2DComponent { Location = new Vector2(100, 100) },
                    new Texture2DComponent { Texture = atlas.CreateRef(1, 1) });
                world.Update(0);

                var pixels = Render(game.GraphicsDevice, world.Draw);
                Assert.Equal(new Color(150, 0, 0), pixels[100 * 200 + 100]);
                Assert.Equal(new Color(150, 0, 0), pixels[96 * 200 + 96]);
                Assert.Equal(new Color(150, 0, 0), pixels[103 * 200 + 103]);
                Assert.Equal(Color.Transparent, pixels[95 * 200 + 100]);
                Assert.Equal(Color.Transparent, pixels[100 * 200 + 104]);
            }
        }

        [Fact]
        public void LinesAndRectanglesFillTheirPixels()
        {
            using (var game = TestGame.Start())
            {
                var pixels = Render(game.GraphicsDevice, batch =>
                {
                    batch.Begin();
                    // Rectangle(10, 10, 20, 5) fills x 10 to 29 and y 10 to 14, so row 15 is
                    // outside it. The four-number overload likewise fills x 50 to 53 and y 10 to
                    // 39.
                    batch.FillRectangle(new Rectangle(10, 10, 20, 5), Color.Red);
                    batch.FillRectangle(50, 10, 4, 30, Color.Lime);
                    batch.DrawLine(100, 100, 100, 150, Color.Blue, 2);
                    batch.DrawLine(new Vector2(10, 190), new Vector2(60, 190), Color.White);
                    batch.End();
                });
                Assert.Equal(Color.Red, pixels[14 * 200 + 29]);
                Assert.Equal(Color.Transparent, pixels[15 * 200 + 29]);
                Assert.Equal(Color.Lime, pixels[39 * 200 + 53]);
                Assert.Equal(Color.Transparent, pixels[40 * 200 + 53]);
                // The vertical line is two pixels thick on the left of its path.
                Assert.Equal(Color.Blue, pixels[149 * 200 + 99]);
                Assert.Equal(Color.Blue, pixels[100 * 200 + 98]);
                Assert.Equal(Color.Transparent, pixels[100 * 200 + 100]);
                // The end point is excluded: a line from x 10 to 60 colours pixels up to x 59.
                Assert.Equal(Color.White, pixels[190 * 200 + 59]);
                Assert.Equal(Color.Transparent, pixels[190 * 200 + 60]);
            }
        }

        [Fact]
        public void AnAtlasCutsWholeCellsRowByRowAndARefOfATextureCoversAllOfIt()
        {
            using (var game = TestGame.Start())
            {
                var texture = new Texture2D(game.GraphicsDevice, 100, 64);
                // A 100×64 texture holds three whole 32-pixel columns, with the last 4 pixels
                // dropped, and two rows, for six cells. Index 4 is column 1 of row 1, and index 6
                // is out of range.
                var atlas = new Texture2DAtlas(texture, 32, 32);
                Assert.Equal(new Rectangle(32, 32, 32, 32), atlas.RectAt(4));
                Assert.Equal(atlas.RectAt(4), atlas.RectAt(1, 1));
                Assert.Equal(new Rectangle(64, 0, 32, 32), atlas.CreateRef(2, 0).SourceRect);
                Assert.Throws<System.IndexOutOfRangeException>(() => atlas.RectAt(6));
                // A texture converts implicitly to a ref that covers all of it.
                Texture2DRef whole = texture;
                Assert.Equal(new Rectangle(0, 0, 100, 64), whole.SourceRect);
            }
        }

        [Fact]
        public void FrameFitRatioCentresTheLargestFitThatKeepsTheAspect()
        {
            // 100×50 fitted into 200×200 scales by 2 to 200×100 and is centred at y 10 + (200 −
            // 100) / 2 = 60. 128×96 fitted into 186×96 is limited by height to scale 1 and is
            // centred at x 5 + (186 − 128) / 2 = 34.
            Assert.Equal(new Rectangle(10, 60, 200, 100), new Rectangle(0, 0, 100, 50).FrameFitRatio(new Rectangle(10, 10, 200, 200)));
            Assert.Equal(new Rectangle(34, 5, 128, 96), new Rectangle(0, 0, 128, 96).FrameFitRatio(new Rectangle(5, 5, 186, 96)));
        }

        [Fact]
        public void InflateByAPercentageGrowsEachSideByThatShareOfTheSize()
        {
            // Each side grows by the given fraction of the size: 0.1 of 100×50 adds 10 and 5 per
            // side, and 0.5 of 10×10 adds 5. The vector form adds its X and Y per side, giving 10
            // + 2 × 3 = 16 wide and 10 + 2 × 4 = 18 high.
            Assert.Equal(new Rectangle(-10, -5, 120, 60), new Rectangle(0, 0, 100, 50).Inflate(0.1f));
            Assert.Equal(new Rectangle(495, 495, 20, 20), new Rectangle(500, 500, 10, 10).Inflate(0.5f));
            Assert.Equal(new Rectangle(497, 496, 16, 18), new Rectangle(500, 500, 10, 10).Inflate(new Vector2(3, 4)));
        }
    }
}
