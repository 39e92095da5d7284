/*
 * Base node of the GUI tree: each object has a frame relative to its parent, a list of children
 * and a separately computed on-screen frame. Events pass through ReceiveEvent to the overridable
 * OnReceiveEvent, and adding or removing a child calls the move hooks around the change.
 */
using Raldavan.Game.Graphics;
using Raldavan.Game.GUI.Events;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Raldavan.Game.GUI
{
    public class GUIObject
    {
        public GUIControlState ControlState { get; set; }

        public virtual Rectangle Frame { get; set; }
        /// <summary>
        /// Set only by UpdateOnScreenFrame, and an empty rectangle until that runs.
        /// </summary>
        public Rectangle OnScreenFrame { get; private set; }

        public GUIObject Parent { get; set; }
        public IList<GUIObject> Children { get; set; }

        public object Tag { get; set; }

        public GUIObject()
        {
            Parent = null;
            Children = new List<GUIObject>();
        }

        public virtual void Draw(SpriteBatchEx spriteBatch)
        {
        }

        protected virtual void OnReceiveEvent(GUIEvent guiEvent)
        {
        }

        protected virtual void WillMoveToParent()
        {
        }

        protected virtual void DidMoveToParent()
        {
        }

        public void ReceiveEvent(GUIEvent guiEvent)
        {
            if (ControlState == GUIControlState.Disabled)
            {
                return;
            }

            OnReceiveEvent(guiEvent);
        }

        public GUIObject CenterFrame(Vector2 point)
        {
            return CenterFrame<GUIObject>(point);
        }

        public T CenterFrame<T>(Vector2 point) where T : GUIObject
        {
            // Keeps the size and centres the frame on the point, halving with integer division: a
            // 100x40 frame at (300, 200) gets Left 250 and Top 180.
            Frame = new Rectangle((int) point.X - Frame.Width/2, (int) point.Y - Frame.Height/2, Frame.Width,
                Frame.Height);

            // Throws InvalidCastException if this object is not a T.
            return (T) this;
        }

        public void AddChild(GUIObject child)
        {
            // The hooks run on this object, the parent, and the child is appended without being
            // detached from any earlier parent.
            WillMoveToParent();

            Children.Add(child);
            child.Parent = this;

            DidMoveToParent();
        }

        public void AddChildren(params GUIObject[] children)
        {
            foreach (var child in children)
            {
                AddChild(child);
            }
        }

        public void RemoveFromParent()
        {
            // Requires Parent to be set; here the hooks run on the child being removed.
            WillMoveToParent();

            Parent.Children.Remove(this);
            this.Parent = null;

            DidMoveToParent();
        }

        public void RemoveAllChildren()
        {
            // Iterates a copy because RemoveFromParent removes entries from Children during the
            // loop.
            var allChildren = new List<GUIObject>(Children);

            foreach (var child in allChildren)
            {
                child.RemoveFromParent();
            }
        }

        public virtual void UpdateOnScreenFrame()
        {
            if (this.Parent == null)
            {
                OnScreenFrame = Frame;
                return;
            }

            // Not recursive, so the parent's on-screen frame must be updated first. The size is
            // scaled by the parent's Frame-to-on-screen width ratio: child width 50 with parent
            // widths 200 and 400 gives 25.
            OnScreenFrame = new Rectangle(Parent.OnScreenFrame.Left + Frame.Left,
                Parent.OnScreenFrame.Top + Frame.Top,
                (int) ((float) (Frame.Width*Parent.Frame.Width)/Parent.OnScreenFrame.Width),
                (int) ((float) (Frame.Height*Parent.Frame.Height)/Parent.OnScreenFrame.Height));
        }
    }
}
