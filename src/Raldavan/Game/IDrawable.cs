/*
 * Contract for objects drawn with a SpriteBatchEx.
 */
using Raldavan.Game.Graphics;

namespace Raldavan.Game
{
    public interface IDrawable
    {
        void Draw(SpriteBatchEx spriteBatch);
    }
}
