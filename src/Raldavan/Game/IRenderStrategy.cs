/*
 * Computes the rectangle that a scene of a given size occupies in a viewport.
 */
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public interface IRenderStrategy
    {
        Rectangle CalcFrame(Size viewPort, Size scene);
    }
}
