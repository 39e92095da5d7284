/*
 * Fades from one scene to the next through a solid colour. A single linear tween runs over the
 * duration: the old scene shows until its midpoint and the new one after it, and a full-screen
 * colour overlay is opaque at the midpoint. OnLoad must run before any draw or update, because it
 * creates the tween; once the tween stops, the transition calls Finish.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Raldavan.Game.Graphics;

namespace Raldavan.Game
{
    public class FadeSceneTransition : SceneTransitionTemplate
    {
        private TweenManager _tweens;
        private ITween _durationTween;
        private double _duration;
        private Color _fadeColor;

        public FadeSceneTransition(ISceneRenderer renderer):
            this(renderer, DEFAULT_DURATION)
        { }

        public FadeSceneTransition(ISceneRenderer renderer, double duration):
            base(renderer)
        {
            _duration = duration;
        }

        public FadeSceneTransition(double duration):
            base()
        {
            _duration = duration;
        }

        public FadeSceneTransition():
            this(DEFAULT_DURATION)
        { }

        public override void OnDraw(SpriteBatchEx spriteBatch)
        {
            spriteBatch.Begin();
            if (_durationTween.Position <= 0.5)
            {
                spriteBatch.Draw(FromSceneRenderTarget, Vector2.Zero, Color.White);
            }
            else
            {
                spriteBatch.Draw(ToSceneRenderTarget, Vector2.Zero, Color.White);
            }
            // Overlay alpha is 1 - |0.5 - p| * 2, which is 0 at both ends, 1 at p = 0.5 and 0.5 at
            // p = 0.25. The fade colour defaults to black, since only its alpha is replaced.
            spriteBatch.FillRectangle(new Rectangle(0, 0, Renderer.Size.Width, Renderer.Size.Height),
                new Color(_fadeColor, 1 - (float)Math.Abs(0.5 - _durationTween.Position) * 2));
            spriteBatch.End();
        }

        public override void OnUpdate(double elapsedTime)
        {
            _tweens.Update(elapsedTime);
            if (_durationTween.IsStopped())
            {
                Finish();
            }
        }

        public override void OnUnload()
        {

        }

        public override void OnLoad()
        {
            _tweens = new TweenManager();
            // A single pass with a no-op updater; only the tween's Position is read.
            _durationTween = _tweens.Tween(_duration, 1, Easing.Linear, (double obj) => { });
        }

        public const double DEFAULT_DURATION = 0.5;

        public FadeSceneTransition SetFadeColor(Color fadeColor)
        {
            _fadeColor = fadeColor;
            return this;
        }
    }
}
