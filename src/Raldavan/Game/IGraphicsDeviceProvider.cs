/*
 * Exposes the GraphicsDevice to code that needs it.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Raldavan.Game
{
    public interface IGraphicsDeviceProvider
    {
        GraphicsDevice Device { get; }
    }
}
