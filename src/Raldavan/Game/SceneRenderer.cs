/*
 * Pairs a screen size with the strategy that places scenes in it; the enum constructor builds the
 * strategy through DefaultRenderStrategyFactory, which throws on an unsupported value.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public class SceneRenderer : ISceneRenderer
    {
        public ScreenSize Size { get; set; }
        public IRenderStrategy RenderStrategy { get; set; }

        public SceneRenderer(ScreenSize size, IRenderStrategy renderStrategy)
        {
            Size = size;
            RenderStrategy = renderStrategy;
        }

        public SceneRenderer(ScreenSize size, ERenderStrategy renderStrategy):
            this(size, new DefaultRenderStrategyFactory().Create(renderStrategy))
        {
        }
    }
}
