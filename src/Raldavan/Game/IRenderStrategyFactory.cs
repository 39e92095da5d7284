/*
 * Creates the render strategy for an ERenderStrategy value.
 */
namespace Raldavan.Game
{
    public interface IRenderStrategyFactory
    {
        IRenderStrategy Create(ERenderStrategy renderStrategy);
    }
}
