/*
 * Renders an Animation's current frame: Image and SourceRect read through to
 * Animation.CurrentFrame on each access, so they follow the animation as it advances.
 */
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game.Graphics;

namespace Raldavan.Game.ECS
{
    public class AnimationComponent : Render2DComponent
    {
        public Animation Animation;

        public override Texture2D Image
        {
            get
            {
                return Animation.CurrentFrame.Texture;
            }
        }

        public override Microsoft.Xna.Framework.Rectangle SourceRect
        {
            get
            {
                return Animation.CurrentFrame.SourceRect;
            }
        }

        public void SetAnimation(Animation animation)
        {
            // Passing the animation already set returns early, so its progress is not restarted.
            if (animation == Animation)
                return;
            Animation = animation.Restart();
        }
    }
}
