/*
 * GUI manager contract: per-frame update and draw, an event queue that TouchManager feeds, a root
 * object and the owning scene.
 */
using Microsoft.Xna.Framework;
using Raldavan.Game.GUI.Events;
using Raldavan.Game.Graphics;
using Microsoft.Xna.Framework.Graphics;

namespace Raldavan.Game.GUI
{
    public interface IGUIManager
    {
        void Update(GameTime gameTime);

        void Draw(SpriteBatchEx spriteBatch);

        void AddEvent(GUIEvent guiEvent);

        GUIObject Root { get; }

        IScene Scene { get; }
    }
}
