/*
 * Base scene that forwards Draw, Update, Load and UnLoad to abstract hooks, and on Load stores the
 * scene manager and takes image, audio and resource providers from the global GameState before
 * calling OnLoad.
 */
using Microsoft.Xna.Framework;
using Raldavan.Game.Graphics;
using System;

namespace Raldavan.Game
{
    public abstract class SceneTemplate : IScene, IDrawable, IUpdatable
    {
        private bool _isLoaded;

        protected IImagesProvider Images { get; private set; }
        protected IAudioProvider Audio { get; private set; }
        protected IResourcesProvider Resources { get; private set; }

        public ISceneManager SceneManager { get; private set; }
        public ISceneRenderer Renderer { get; private set; }

        public SceneTemplate(ISceneRenderer renderer)
        {
            Renderer = renderer;
        }

        public void Draw(SpriteBatchEx spriteBatch)
        {
            OnDraw(spriteBatch);
        }

        public void Load(ISceneManager sceneManager)
        {
            // The loaded flag is set only after OnLoad returns, so a throwing OnLoad leaves the
            // scene unloaded and loadable again.
            if (_isLoaded) { throw new InvalidOperationException("Scene is already loaded. It has to be unloaded in order to be loaded again."); }

            SceneManager = sceneManager;

            Images = GameState.Instance.ImagesProvider;
            Audio = GameState.Instance.AudioProvider;
            Resources = GameState.Instance.ResourcesProvider;

            OnLoad();

            _isLoaded = true;
        }

        public void UnLoad()
        {
            OnUnload();

            // Cleared even if the scene was never loaded.
            _isLoaded = false;
        }

        /// <summary>
        /// elapsedTime is not passed on, since OnUpdate takes no arguments.
        /// </summary>
        public void Update(double elapsedTime)
        {
            OnUpdate();
        }

        protected abstract void OnDraw(SpriteBatchEx spriteBatch);
        protected abstract void OnUpdate();
        protected abstract void OnLoad();
        protected abstract void OnUnload();
    }
}
