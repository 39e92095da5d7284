/*
 * Renders a fixed texture region: Image and SourceRect read through to the held Texture2DRef on
 * each access, so changing Texture changes what Render2DSystem draws.
 */
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game.Graphics;

namespace Raldavan.Game.ECS
{
    public class Texture2DComponent : Render2DComponent
    {
        public Texture2DRef Texture;

        public override Texture2D Image
        {
            get
            {
                return Texture.Texture;
            }
        }

        public override Microsoft.Xna.Framework.Rectangle SourceRect
        {
            get
            {
                return Texture.SourceRect;
            }
        }
    }
}
