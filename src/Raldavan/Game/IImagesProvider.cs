/*
 * Looks up textures by integer image id.
 */
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Raldavan.Game
{
    public interface IImagesProvider
    {
        Texture2D FindImage(Int32 imageId);
    }
}
