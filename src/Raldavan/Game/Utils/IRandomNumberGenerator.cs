/*
 * Splits random number generation into a read-only view that only generates and a full interface
 * that can also reseed.
 */
using System;

namespace Raldavan.Game.Utils
{
    public interface IRandomNumberGenerator : IReadOnlyRandomNumberGenerator
    {
        void SetRandseed(Int32 randseed);
    }

    public interface IReadOnlyRandomNumberGenerator
    {
        Int32 Generate(Int32 min, Int32 max);
    }
}
