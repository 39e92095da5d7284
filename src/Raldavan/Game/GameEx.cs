/*
 * Base game class that wires a scene manager into the framework loop: each Update advances the
 * manager before the base update, and each Draw lets it render the current scene before the base
 * draw. The constructor sets up the graphics device manager, the content root and the manager, and
 * the sprite batch is created in Initialize.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game.Graphics;

namespace Raldavan.Game
{
    public class GameEx : Microsoft.Xna.Framework.Game
    {
        protected ISceneManager SceneManager;
        protected GraphicsDeviceManager Graphics;
		protected SpriteBatchEx SpriteBatch;

		protected override void Update(GameTime gameTime)
        {
            SceneManager.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            SceneManager.Draw(SpriteBatch);
            base.Draw(gameTime);
        }

        protected override void Initialize()
        {
            // Built in Initialize, which the framework calls after the graphics device has been
            // created.
            SpriteBatch = new SpriteBatchEx(Graphics.GraphicsDevice);
            base.Initialize();
        }

        protected override void LoadContent() 
        {
            base.LoadContent();
        }

        public GameEx() : this("Content") { }

        public GameEx(string contentRootDirectory)
        {
            Graphics = new GraphicsDeviceManager(this);
            // Stencil bits requested to match the Depth24Stencil8 render targets SceneManager
            // creates and the stencil clears in its Draw.
            Graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
            Graphics.ApplyChanges();

            Content.RootDirectory = contentRootDirectory;

            SceneManager = new SceneManager(GameState.Instance, this);
        }
    }
}
