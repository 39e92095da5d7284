/*
 * Handle to a tween: stop it, ask whether it stopped, read its position.
 */
using System;

namespace Raldavan.Game
{
    public interface ITween
    {
        void Stop();

        Boolean IsStopped();

        Double Position { get; }
    }
}
