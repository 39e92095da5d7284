using System;
using Microsoft.Xna.Framework.Graphics;

namespace Raldavan.Game
{
    /// <summary>
    /// Device provider.
    /// </summary>
    public class GraphicsDeviceProvider : IGraphicsDeviceProvider
    {
        /// <summary>
        /// The device.
        /// </summary>
        public GraphicsDevice Device
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the GraphicsDeviceProvider class. 
        /// </summary>
        /// <param name="graphicsDevice">the graphics device.</param>
        public GraphicsDeviceProvider(GraphicsDevice graphicsDevice)
        {
            // Device has a private setter that only this constructor assigns, so rejecting null
            // here keeps Device non-null.
            if (graphicsDevice == null)
            {
                throw new ArgumentNullException("graphicsDevice");
            }

            this.Device = graphicsDevice;
        }
    }
}
