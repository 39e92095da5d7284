/*
 * Shared game context bundling the current time with providers for images, resources, audio, the
 * graphics device and String-backed flat storage.
 */
using Microsoft.Xna.Framework;
using Raldavan.Game.Utils;
using System;

namespace Raldavan.Game
{
    public interface IGameState
    {
        GameTime CurrentTime {get; set;}

        IImagesProvider ImagesProvider {get; set;}

        IResourcesProvider ResourcesProvider {get; set;}

        IAudioProvider AudioProvider {get; set;}

        IGraphicsDeviceProvider GraphicsDeviceProvider {get; set;}

        IFlatStorage<String> FlatStorage { get; set; }
    }
}
