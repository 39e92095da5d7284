using System;
using System.Collections.Generic;

namespace Raldavan.Game
{
    /// <summary>
    /// Drives tweens and delays from accumulated time; every start and end time is measured on this
    /// manager's own clock.
    /// </summary>
    public class TweenManager
    {
        private IList<Tween<double>> _tweens;
        private double CurrentTime;

        public TweenManager()
        {
            _tweens = new List<Tween<double>>();
        }

        public void Update(double timePassed)
        {
            CurrentTime += timePassed;

            // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
            for (var i = _tweens.Count - 1; i >= 0; i--)
            {
                var tweenity = _tweens[i];

                // Catches up on every full cycle that has passed, so a large time step still fires
                // each repeat's end value and finisher in order.
                while (CurrentTime > tweenity.NextTime && tweenity.RepeatTimes > 0)
                {
                    tweenity.StartTime = tweenity.NextTime;
                    tweenity.NextTime = tweenity.StartTime + tweenity.Duration;
                    // Each finished cycle ends at the eased value at 1 before the next cycle
                    // starts.
                    tweenity.Position = tweenity.Easing(1);
                    tweenity.Updater(tweenity.Position);
                    tweenity.RepeatTimes -= 1;
                    tweenity.Finisher(tweenity, EventArgs.Empty);
                }

                if (tweenity.RepeatTimes > 0)
                {
                    // Fraction of the current cycle; for example StartTime 2, Duration 0.5 and
                    // CurrentTime 2.2 gives 0.4. A zero duration never gets here, since the
                    // catch-up loop uses up every repeat first.
                    var position = (CurrentTime - tweenity.StartTime) / tweenity.Duration;
                    tweenity.Position = tweenity.Easing(position);
                    tweenity.Updater(tweenity.Position);
                }
                else
                {
                    // Stopped or used-up tweens are dropped on the next update, with no final call
                    // to the updater.
                    _tweens.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Starts now on the manager clock. A repeatTimes of zero or less removes the tween on the
        /// next update without running it.
        /// </summary>
        public ITween Tween(double duration, int repeatTimes, Func<double, double> easing, Action<double> updater)
        {
            var tween = new Tween<double>(updater, easing, duration, DummyFinisher) {
                RepeatTimes = repeatTimes, StartTime = CurrentTime };
            tween.NextTime = CurrentTime + tween.Duration;
            _tweens.Add(tween);

            return tween;
        }

        /// <summary>
        /// A one-shot timer: the finisher runs once after duration; nothing is eased or updated.
        /// </summary>
        public ITween Delay(double duration, Action<object, EventArgs> finisher)
        {
            var tween = new Tween<double>(DummyUpdater, Easing.Linear, duration, finisher) {
                RepeatTimes = 1, StartTime = CurrentTime };
            tween.NextTime = CurrentTime + tween.Duration;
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
