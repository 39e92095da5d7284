/*
 * Runs tweens on its own clock, which Update advances by the time passed. Each completed cycle
 * sets Position to the easing of 1 and calls the updater and then the finisher, so a repeating
 * tween fires its finisher once per cycle. A tween with cycles left then gets the fraction of its
 * current cycle, and one with none left is removed.
 */
using System;
using System.Collections.Generic;

namespace Raldavan.Game
{
    public class TweenManager
    {
        private IList<Tween<double>> _tweens;
        private double _currentTime;

        public TweenManager()
        {
            _tweens = new List<Tween<double>>();
        }

        public void Update(double timePassed)
        {
            _currentTime += timePassed;

            // Runs backwards, so RemoveAt leaves unvisited indices unchanged and tweens added from
            // callbacks wait for the next Update.
            for (var i = _tweens.Count - 1; i >= 0; i--)
            {
                var tween = _tweens[i];

                // Catches up over every cycle that has passed; for Duration 0.5, three repeats
                // from time 0 and Update(1.2), two cycles complete and leave one at position 0.4.
                // The strict > keeps a cycle open at exactly NextTime.
                while (_currentTime > tween.NextTime && tween.RepeatTimes > 0)
                {
                    tween.StartTime = tween.NextTime;
                    tween.NextTime = tween.StartTime + tween.Duration;
                    tween.Position = tween.Easing(1);
                    tween.Updater(tween.Position);
                    tween.RepeatTimes -= 1;
                    tween.Finisher(tween, EventArgs.Empty);
                }

                if (tween.RepeatTimes > 0)
                {
                    // Fraction of the current cycle; for example StartTime 2, Duration 0.5 and
                    // _currentTime 2.2 gives 0.4. A zero duration never gets here, since the
                    // catch-up loop uses up every repeat first.
                    var position = (_currentTime - tween.StartTime) / tween.Duration;
                    tween.Position = tween.Easing(position);
                    tween.Updater(tween.Position);
                }
                else
                {
                    _tweens.RemoveAt(i);
                }
            }
        }

        public ITween Tween(double duration, int repeatTimes, Func<double, double> easing, Action<double> updater)
        {
            // A repeat count of 0 or less gives a tween that is removed on the next Update without
            // any callback.
            var tween = new Tween<double>(updater, easing, duration, DummyFinisher) {
                RepeatTimes = repeatTimes, StartTime = _currentTime };
            tween.NextTime = _currentTime + tween.Duration;
            _tweens.Add(tween);

            return tween;
        }

        /// <summary>
        /// One-shot timer: linear, no updater, and the finisher runs once after the duration
        /// passes.
        /// </summary>
        public ITween Delay(double duration, Action<object, EventArgs> finisher)
        {
            var tween = new Tween<double>(DummyUpdater, Easing.Linear, duration, finisher) {
                RepeatTimes = 1, StartTime = _currentTime };
            tween.NextTime = _currentTime + tween.Duration;
            _tweens.Add(tween);

            return tween;
        }

        public ITween Tween(double duration, int repeatTimes, Func<double, double> easing)
        {
            return Tween(duration, repeatTimes, easing, DummyUpdater);
        }

        private static void DummyUpdater(double obj) { }

        private static void DummyFinisher(object sender, EventArgs args) { }
    }
}
