/*
 * Draws a GUI object as a solid rectangle over its on-screen frame in its own sprite batch pass
 * with point-clamped sampling, transparent until a background color is set.
 */
using Raldavan.Game.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Raldavan.Game.GUI
{
    public class Container : GUIObject
    {
        public Color BackgroundColor { get; set; }

        public override void Draw(SpriteBatchEx spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);

            spriteBatch.FillRectangle(OnScreenFrame, BackgroundColor);

            spriteBatch.End();
        }

        public Container()
        {
            BackgroundColor = Color.Transparent;
        }
    }
}
