/*
 * State of one tween driven by TweenManager. The current cycle runs from StartTime to NextTime,
 * Position holds the last eased value, and RepeatTimes counts the cycles left.
 */
using System;

namespace Raldavan.Game
{
    public class Tween<T>: ITween
    {
        public Func<T, T> Easing { get; private set; }
        public T Duration { get; private set; }
        public Action<T> Updater { get; private set; }
        public Action<object, EventArgs> Finisher { get; private set; }
        public T StartTime { get; set; }
        public T NextTime { get; set; }
        public int RepeatTimes { get; set; }
        public double Position { get; set; }

        public Tween(Action<T> updater, Func<T, T> easing, T duration, Action<object, EventArgs> finisher)
        {
            Updater = updater;
            Easing = easing;
            Duration = duration;
            Finisher = finisher;
        }

        /// <summary>
        /// With RepeatTimes at zero, the manager drops the tween on its next Update without calling
        /// Finisher or Updater again.
        /// </summary>
        public void Stop()
        {
            RepeatTimes = 0;
        }

        public bool IsStopped()
        {
            return RepeatTimes <= 0;
        }
    }
}
