/*
 * Exposes the tween engine's TweenerImpl under the Glide namespace, adding nothing.
 */
namespace Glide
{
    public class Tweener : Tween.TweenerImpl
    {
        public Tweener() : base()
        { }
    }
}
