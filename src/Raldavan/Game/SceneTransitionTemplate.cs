/*
 * Base for transitions between two scenes, with subclasses filling in the On hooks. The caller
 * sets both scenes and their render targets with SetScenes, then calls Load with the scene manager
 * before any Update or Draw. The first Draw renders ToScene once into its target and switches back
 * to the manager's target, so OnDraw works from two still images. UnLoad unloads FromScene and
 * disposes its target only when the transition owns it.
 */
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game.Graphics;

namespace Raldavan.Game
{
    public abstract class SceneTransitionTemplate: ISceneTransition
    {
        public IScene FromScene { get; private set; }
        public IScene ToScene { get; private set; }
        public RenderTarget2D FromSceneRenderTarget { get; private set; }
        public RenderTarget2D ToSceneRenderTarget { get; private set; }
        public ISceneRenderer Renderer { get; private set; }
        public ISceneManager SceneManager { get; private set; }
        public bool OwnsFromScene { get; private set; }

        private bool _isToSceneRendered;

        public SceneTransitionTemplate(ISceneRenderer renderer)
        {
            Renderer = renderer;
        }

        /// <summary>
        /// The default renderer takes the viewport size at construction time and letterboxes with
        /// ScaleToFitRatio.
        /// </summary>
        public SceneTransitionTemplate():
            this(new SceneRenderer(new ScreenSize(GameState.Instance.GraphicsDeviceProvider.Device.Viewport.Width,
                GameState.Instance.GraphicsDeviceProvider.Device.Viewport.Height), ERenderStrategy.ScaleToFitRatio))
        {

        }

        public void Draw(SpriteBatchEx spriteBatch)
        {
            var graphicsDevice = spriteBatch.GraphicsDevice;
            // Runs on the first Draw only, so changes to ToScene during the transition are not
            // shown.
            if (!_isToSceneRendered)
            {
                graphicsDevice.SetRenderTarget(ToSceneRenderTarget);
                ToScene.Draw(spriteBatch);
                // Sets the manager's target back so that OnDraw's output lands there, not in
                // ToSceneRenderTarget.
                graphicsDevice.SetRenderTarget(SceneManager.RenderTarget);
                _isToSceneRendered = true;
            }

            OnDraw(spriteBatch);            
        }

        public void Load(ISceneManager sceneManager)
        {
            SceneManager = sceneManager;
            OnLoad();
        }

        public void SetScenes(IScene fromScene, RenderTarget2D fromSceneRenderTarget, IScene toScene, RenderTarget2D toSceneRenderTarget, bool ownsFromScene)
        {
            FromScene = fromScene;
            ToScene = toScene;
            FromSceneRenderTarget = fromSceneRenderTarget;
            ToSceneRenderTarget = toSceneRenderTarget;
            OwnsFromScene = ownsFromScene;
        }

        public void UnLoad()
        {
            OnUnload();
            FromScene.UnLoad();
            if (OwnsFromScene)
            {
                FromSceneRenderTarget.Dispose();
            }
        }

        public void Update(double elapsedTime)
        {
            OnUpdate(elapsedTime);
        }

        /// <summary>
        /// Hands control back through SceneManager.FinishTransition; subclasses call this when they
        /// are done.
        /// </summary>
        public void Finish()
        {
            SceneManager.FinishTransition();
        }

        public abstract void OnUpdate(double elapsedTime);

        public abstract void OnDraw(SpriteBatchEx spriteBatch);

        public abstract void OnUnload();

        public abstract void OnLoad();
    }
}
