/*
 * Scene manager contract: push, pop and replace scenes, each optionally through a transition
 * scene, plus per-frame update and draw and a render target. TouchManager uses
 * ViewportToScenePoint to map raw touch positions into scene space.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game.Graphics;

namespace Raldavan.Game
{
    public interface ISceneManager
    {
        IScene CurrentScene { get; }

        GameEx Game { get; }

        void Push(IScene scene);

        void Push(IScene scene, ISceneTransition transition);

        void Pop();

        void Pop(ISceneTransition transition);

        void Replace(IScene scene);

        void Replace(IScene scene, ISceneTransition transition);

        void FinishTransition();

        void Draw(SpriteBatchEx spriteBatch);

        void Update(GameTime gameTime);

        Vector2 ViewportToScenePoint(Vector2 screenPoint);

        RenderTarget2D RenderTarget { get; }
    }
}
