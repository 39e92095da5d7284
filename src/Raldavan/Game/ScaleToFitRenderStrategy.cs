/*
 * Stretches the scene over the whole viewport and ignores the scene size, so its aspect ratio may
 * change.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public class ScaleToFitRenderStrategy : IRenderStrategy
    {
        public Rectangle CalcFrame(Size viewPort, Size scene)
        {
            return new Rectangle(0, 0, viewPort.Width, viewPort.Height);
        }
    }
}
