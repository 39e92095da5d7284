/*
 * Button with a child label that is resized to fill the button whenever Frame is set, placed at
 * the local origin because child frames are relative to their parent.
 */
using Microsoft.Xna.Framework;

namespace Raldavan.Game.GUI
{
    public class TextButton : Button
    {
        public Label Label { get; private set; }

        public override Rectangle Frame
        {
            get { return base.Frame; }
            set
            {
                base.Frame = value;
                this.Label.Frame = new Rectangle(0,0,value.Width,value.Height);
            }
        }

        public TextButton()
        {
            AddChild(Label = new Label());
        }
    }
}
