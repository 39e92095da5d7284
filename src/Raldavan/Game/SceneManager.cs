/*
 * Keeps a stack of covered scenes, each paired with its render target, and a current scene that
 * may be a transition between two scenes. Push, Pop, Replace and FinishTransition only queue
 * closures, which Update runs in order before updating the current scene, so scene changes take
 * effect at the start of the next Update. Draw renders the current scene into its target and
 * stretches that target onto the back buffer inside a frame from the scene's render strategy. A
 * transition holds the incoming scene and its target until FinishTransition swaps them in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game.Graphics;
using System;
using System.Collections.Generic;

namespace Raldavan.Game
{
    public class SceneManager : ISceneManager
    {
        private IGameState _gameState;
        private Stack<SceneStackItem> _stack;
        private List<Action> _preUpdateActions;
        /// <summary>
        /// Recalculated only in SetCurrentScene, so it reflects the viewport size at the last scene
        /// change.
        /// </summary>
        private Rectangle _currentSceneFrame;

        public GameEx Game { get; private set; }

        /// <summary>
        /// Removes the frame offset, then scales by scene size over frame size; a frame at (0,60)
        /// sized 480x720 for a 960x1440 scene gives ratios of 2, so (100,160) becomes (200,200).
        /// </summary>
        public Vector2 ViewportToScenePoint(Vector2 screenPoint)
        {
            Rectangle frame = _currentSceneFrame;
            Size size = CurrentScene.Renderer.Size.AsSize();

            screenPoint.X -= frame.Left;
            screenPoint.Y -= frame.Top;

            var ratioX = (float)size.Width / frame.Width;
            var ratioY = (float)size.Height / frame.Height;

            return new Vector2(screenPoint.X * ratioX, screenPoint.Y * ratioY);
        }

        public IScene CurrentScene { get; private set; }
        public RenderTarget2D RenderTarget { get; private set; }

        public void Push(IScene scene)
        {
            Push(scene, null);
        }

        public void Push(IScene scene, ISceneTransition transition)
        {
            // Create a new scene, push current scene onto stack, and set the new scene in motion.
            _preUpdateActions.Add(() =>
            {
                // With nothing current, the scene is loaded and given a fresh target, and any
                // transition argument is ignored.
                if(CurrentScene == null)
                {
                    scene.Load(this);
                    SetCurrentScene(scene, CreateRenderTargetForScene(scene));
                }
                else
                {
                    var prevRenderTarget = RenderTarget;
                    var prevScene = CurrentScene;

                    // The covered scene is stacked and unloaded (here, or by the transition when it
                    // finishes), since Pop calls Load on it again.
                    _stack.Push(new SceneStackItem(CurrentScene, RenderTarget));
                    scene.Load(this);

                    // RenderTarget now holds the new scene's target, while the stacked item kept
                    // the old one.
                    RenderTarget = CreateRenderTargetForScene(scene);

                    if (transition == null)
                    {
                        prevScene.UnLoad();
                        SetCurrentScene(scene, RenderTarget);
                    }
                    else
                    {
                        transition.Load(this);
                        // The last argument is false here, while Pop and Replace pass true; the
                        // new scene's target stays with the transition until FinishTransition
                        // reads it back as ToSceneRenderTarget.
                        transition.SetScenes(prevScene, prevRenderTarget, scene, RenderTarget, false);
                        SetCurrentScene(transition, CreateRenderTargetForScene(transition));
                    }
                }
            });
        }

        public void Pop()
        {
            Pop(null);
        }

        public void Pop(ISceneTransition transition)
        {
            _preUpdateActions.Add(() =>
            {
                if (transition == null)
                {
                    // The removed scene is unloaded and its target disposed, while the scene
                    // underneath gets back the target it was stacked with.
                    CurrentScene.UnLoad();
                    RenderTarget.Dispose();

                    // An empty stack makes Stack.Pop throw InvalidOperationException, raised
                    // inside the next Update.
                    var sceneAndTarget = _stack.Pop();
                    var scene = sceneAndTarget.Scene;
                    var renderTarget = sceneAndTarget.RenderTarget;

                    scene.Load(this);
                    SetCurrentScene(scene, renderTarget);
                }
                else
                {
                    // The outgoing scene is neither unloaded nor disposed here; it and its target
                    // are handed to the transition.
                    var prevScene = CurrentScene;
                    var prevRenderTarget = RenderTarget;

                    var sceneAndTarget = _stack.Pop();
                    var scene = sceneAndTarget.Scene;
                    var renderTarget = sceneAndTarget.RenderTarget;

                    scene.Load(this);
                    transition.SetScenes(prevScene, prevRenderTarget, scene, renderTarget, true);

                    transition.Load(this);
                    SetCurrentScene(transition, CreateRenderTargetForScene(transition));
                }
            });
        }

        public void Replace(IScene scene)
        {
            Replace(scene, null);
        }

        public void Replace(IScene scene, ISceneTransition transition)
        {
            _preUpdateActions.Add(() =>
            {
                if(CurrentScene == null)
                {
                    scene.Load(this);
                    SetCurrentScene(scene, CreateRenderTargetForScene(scene));
                }
                else
                {
                    // The stack is left untouched, so whatever lies beneath the replaced scene is
                    // still there for a later Pop.
                    if (transition == null)
                    {
                        CurrentScene.UnLoad();
                        RenderTarget.Dispose();

                        scene.Load(this);
                        SetCurrentScene(scene, CreateRenderTargetForScene(scene));
                    }
                    else
                    {
                        var prevScene = CurrentScene;
                        var prevRenderTarget = RenderTarget;
                        var newRenderTarget = CreateRenderTargetForScene(scene);

                        scene.Load(this);

                        transition.SetScenes(prevScene, prevRenderTarget, scene, newRenderTarget, true);

                        transition.Load(this);

                        SetCurrentScene(transition, CreateRenderTargetForScene(transition));
                    }
                }
            });
        }

        public void FinishTransition()
        {
            _preUpdateActions.Add(() =>
            {
                // Runs at the start of the next Update and throws there if the current scene is
                // not a transition.
                var transition = CurrentScene as ISceneTransition;

                if (transition == null)
                {
                    throw new InvalidOperationException("No transition in progress.");
                }

                var scene = transition.ToScene;
                var renderTarget = transition.ToSceneRenderTarget;
                // RenderTarget is the transition's own target at this point, so disposing it
                // leaves the incoming scene's target intact.
                transition.UnLoad();
                RenderTarget.Dispose();

                SetCurrentScene(scene, renderTarget);
            });
        }

        public void Update(GameTime gameTime)
        {
            if (_preUpdateActions.Count > 0)
            {
                foreach(var action in _preUpdateActions)
                {
                    action();
                }

                _preUpdateActions.Clear();
            }

            _gameState.CurrentTime = gameTime;
            CurrentScene.Update(gameTime.ElapsedGameTime.TotalSeconds);
        }

		public void Draw(SpriteBatchEx spriteBatch)
		{
			GraphicsDevice device = _gameState.GraphicsDeviceProvider.Device;
            device.SetRenderTarget(RenderTarget);
            // Only target and stencil are cleared, so the depth argument has no effect; navy shows
            // wherever the scene draws nothing.
            device.Clear(ClearOptions.Target | ClearOptions.Stencil, Color.Navy, 0, 0);
            CurrentScene.Draw(spriteBatch);

            // The back buffer is cleared black, so only the frame shows the scene's stretched
            // target.
            device.SetRenderTarget(null);
            device.Clear(ClearOptions.Target | ClearOptions.Stencil, Color.Black, 0, 0);

            spriteBatch.Begin();
            spriteBatch.Draw(RenderTarget, _currentSceneFrame, Color.White);
            spriteBatch.End();
        }

        public SceneManager(IGameState gameState, GameEx game)
        {
            _gameState = gameState;
            // Gives CurrentTime a value before the first Update assigns a real one.
            _gameState.CurrentTime = new GameTime(TimeSpan.Zero, TimeSpan.Zero);
            _stack = new Stack<SceneStackItem>();
            _preUpdateActions = new List<Action>();

            Game = game;
        }

        /// <summary>
        /// PreserveContents keeps the target's pixels when the device switches to another target,
        /// and Depth24Stencil8 lets the scene use the stencil.
        /// </summary>
        private RenderTarget2D CreateRenderTargetForScene(IScene scene)
        {
            return new RenderTarget2D(_gameState.GraphicsDeviceProvider.Device,
                scene.Renderer.Size.Width, scene.Renderer.Size.Height,
                false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8,
                0, RenderTargetUsage.PreserveContents);
        }

        /// <summary>
        /// The render strategy fits the scene's size into the current viewport size and returns the
        /// screen rectangle to draw into.
        /// </summary>
        private Rectangle CreateFrameForScene(IScene scene)
        {
            Viewport viewport = _gameState.GraphicsDeviceProvider.Device.Viewport;

            return scene.Renderer.RenderStrategy.CalcFrame(
                new Size(viewport.Width, viewport.Height),
                scene.Renderer.Size.AsSize());
        }

        /// <summary>
        /// Draw and ViewportToScenePoint read these three values as a matching set.
        /// </summary>
        private void SetCurrentScene(IScene scene, RenderTarget2D renderTarget)
        {
            CurrentScene = scene;
            RenderTarget = renderTarget;
            _currentSceneFrame = CreateFrameForScene(scene);
        }

        /// <summary>
        /// Lets Pop restore a covered scene together with its existing target instead of creating a
        /// new one.
        /// </summary>
        private struct SceneStackItem
        {
            public IScene Scene { get; private set; }
            public RenderTarget2D RenderTarget { get; private set; }

            public SceneStackItem(IScene scene, RenderTarget2D renderTarget) : this()
            {
                Scene = scene;
                RenderTarget = renderTarget;
            }
        }
    }
}
