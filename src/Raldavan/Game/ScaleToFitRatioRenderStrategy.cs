/*
 * Scales the scene by the smaller of the two axis ratios, which keeps its aspect, and centres it
 * in the viewport with bars along the longer axis.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public class ScaleToFitRatioRenderStrategy : IRenderStrategy
    {
        public Rectangle CalcFrame(Size viewPort, Size scene)
        {
            float nRatio = (float)viewPort.Width / scene.Width;
            float nRatioH = (float)viewPort.Height / scene.Height;
            // For viewport 1920x1080 and scene 800x600, the ratios 2.4 and 1.8 give 1.8, so the
            // scene is 1440x1080 at x offset 240.
            float nFinalRatio = Math.Min(nRatio, nRatioH);
            int nFinalWidth = (int)(nFinalRatio * scene.Width);
            int nFinalHeight = (int)(nFinalRatio * scene.Height);
            int offsetX = (viewPort.Width - nFinalWidth) / 2;
            int offsetY = (viewPort.Height - nFinalHeight) / 2;
            return new Rectangle(offsetX, offsetY, nFinalWidth, nFinalHeight);
        }
    }
}
