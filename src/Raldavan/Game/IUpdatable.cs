/*
 * Advanced with an elapsed time given as a Double rather than a GameTime.
 */
using System;
using Microsoft.Xna.Framework;

namespace Raldavan.Game
{
    public interface IUpdatable
    {
        void Update(Double elapsedTime);
    }
}
