/*
 * Places the scene at the top-left at its own size, ignoring the viewport size.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public class NoScaleRenderStrategy : IRenderStrategy
    {
        public Rectangle CalcFrame(Size viewPort, Size scene)
        {
            return new Rectangle(0, 0, scene.Width, scene.Height);
        }
    }
}
