using System;
using Microsoft.Xna.Framework.Graphics;

namespace Raldavan.Game
{
    /// <summary>
    /// Image storage.
    /// </summary>
    public class ImagesProvider : IImagesProvider
    {
        private IResourcesProvider _resourcesProvider;

        /// <summary>
        /// Initializes a new instance of the ImagesProvider class.
        /// </summary>
        public ImagesProvider(IResourcesProvider resourcesProvider)
        {
            _resourcesProvider = resourcesProvider;
        }

        /// <summary>
        /// Finds an image by id.
        /// </summary>
        /// <param name="imageId">the image id.</param>
        /// <returns>the found image.</returns>
        public Texture2D FindImage(int imageId)
        {
            Texture2D texture = _resourcesProvider.FindResource<Texture2D>(imageId, null);
            // Any null from the store, for an unknown id or a stored null, becomes
            // ArgumentOutOfRangeException, so callers never receive a null texture.
            if (texture == null)
            {
                throw new ArgumentOutOfRangeException("imageId", "No image assigned to this id.");
            }

            return texture;
        }

        /// <summary>
        /// Adds an image to the provider.
        /// </summary>
        /// <param name="image">the image.</param>
        /// <returns>the id for this image.</returns>
        public int AddImage(Texture2D image)
        {
            return _resourcesProvider.AddResource<Texture2D>(image);
        }
    }
}
