/*
 * Enumerates the render strategy kinds that an IRenderStrategyFactory maps to implementations.
 */
namespace Raldavan.Game
{
    public enum ERenderStrategy
    {
        ScaleToFitRatio,
        ScaleToFit,
        NoScale
    }
}
