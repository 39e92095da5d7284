/*
 * Maps each ERenderStrategy value to a new instance of its strategy class, so every call returns a
 * fresh object; a value with no case throws.
 */
using System;

namespace Raldavan.Game
{
    public class DefaultRenderStrategyFactory : IRenderStrategyFactory
    {
        public IRenderStrategy Create(ERenderStrategy renderStrategy)
        {
            switch (renderStrategy)
            {
                case ERenderStrategy.ScaleToFit:
                    return new ScaleToFitRenderStrategy();
                case ERenderStrategy.ScaleToFitRatio:
                    return new ScaleToFitRatioRenderStrategy();
                case ERenderStrategy.NoScale:
                    return new NoScaleRenderStrategy();
                default:
                    // An ERenderStrategy with no case here throws NotSupportedException instead of
                    // returning null.
                    throw new NotSupportedException(string.Format("RenderStrategy '{0}' is not supported.", Enum.GetName(typeof(ERenderStrategy), renderStrategy)));
            }
        }
    }
}
