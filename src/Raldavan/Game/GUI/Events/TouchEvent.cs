/*
 * GUI event carrying one touch; TouchManager passes itself as producer, so handling the event
 * updates its touch tracking.
 */
using Microsoft.Xna.Framework.Input.Touch;

namespace Raldavan.Game.GUI.Events
{
    public class TouchEvent : GUIEvent
    {
        public TouchLocation Location { get; private set; }

        public TouchEvent(TouchManager producer, TouchLocation location)
            : base(producer)
        {
            Location = location;
        }
    }
}
