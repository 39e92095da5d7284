using Microsoft.Xna.Framework;

using Raldavan.Game.Utils;

namespace Raldavan.Game
{
    /// <summary>
    /// The default IGameState implementation.
    /// </summary>
    public sealed class GameState : IGameState
    {
        /// <summary>
        /// Created by the static initializer, so Instance is never null. The private constructor
        /// prevents a second instance.
        /// </summary>
        private static readonly GameState _instance = new GameState();

        private GameState()
        {
        }

        /// <summary>
        /// The game state.
        /// </summary>
        public static IGameState Instance
        {
            get
            {
                // Exposed as IGameState, so callers depend only on the interface.
                return _instance;
            }
        }

        /// <summary>
        /// the game time.
        /// </summary>
        public GameTime CurrentTime
        {
            // This property and the providers below start null and stay null until something
            // assigns them. Reads must happen after that.
            get;
            set;
        }

        /// <summary>
        /// The images provider.
        /// </summary>
        public IImagesProvider ImagesProvider
        {
            get;
            set;
        }

        /// <summary>
        /// The audio provider.
        /// </summary>
        public IAudioProvider AudioProvider
        {
            get;
            set;
        }

        /// <summary>
        /// The resources provider.
        /// </summary>
        public IResourcesProvider ResourcesProvider
        {
            get;
            set;
        }

        /// <summary>
        /// The graphics device provider.
        /// </summary>
        public IGraphicsDeviceProvider GraphicsDeviceProvider
        {
            get;
            set;
        }

        /// <summary>
        /// The storage.
        /// </summary>
        public IFlatStorage<string> FlatStorage
        {
            get;
            set;
        }
    }
}
