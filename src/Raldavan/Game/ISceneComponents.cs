/*
 * Scene contracts: a scene draws, updates by elapsed time, is loaded with its scene manager, and
 * has a renderer giving its size and render strategy. A transition is itself a scene that receives
 * the two scenes and render targets it moves between, plus a flag saying whether it owns the scene
 * it leaves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Raldavan.Game
{
    public interface ISceneRenderer
    {
        ScreenSize Size { get; }

        IRenderStrategy RenderStrategy { get; }
    }

    public interface IScene : IDrawable, IUpdatable
    {
        void Load(ISceneManager sceneManager);

        void UnLoad();

        ISceneRenderer Renderer {get;}

        ISceneManager SceneManager { get; }

    }

    public interface ISceneTransition : IScene
    {
        IScene FromScene {get;}

        IScene ToScene {get;}

        RenderTarget2D FromSceneRenderTarget {get;}

        RenderTarget2D ToSceneRenderTarget { get; }

        void SetScenes(IScene fromScene, RenderTarget2D fromSceneRenderTarget, IScene toScene, RenderTarget2D toSceneRenderTarget, Boolean ownsFromScene);
    }
}
