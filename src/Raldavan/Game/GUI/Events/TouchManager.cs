/*
 * Turns the touch panel state into touch events in scene coordinates and routes them. Update polls
 * the panel: a touch without a binding is queued on the GUI manager, while a bound touch goes
 * straight to the object that handled it before, but only when its state changed. Marking an event
 * handled calls back into HandleEventProcessingFinished through the producer link, which records
 * or drops the touch-to-handler binding in _touchesInProgress.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Collections.Generic;

namespace Raldavan.Game.GUI.Events
{
    public class TouchManager : IGUIEventProducer
    {
        /// <summary>
        /// Binds a touch id to the last handled location, whose state Update compares against, and
        /// to the object that handled it.
        /// </summary>
        private IDictionary<int, TouchHandler> _touchesInProgress;
        private IGUIManager _guiManager;

        /// <summary>
        /// A release removes the binding; otherwise a handled event records or overwrites it.
        /// Example: touch 3 Pressed and handled by a button stores (Pressed, button) under 3, while
        /// an unhandled event leaves any existing binding as it was.
        /// </summary>
        public void HandleEventProcessingFinished(GUIEvent guiEvent)
        {
            TouchEvent touchEvent = guiEvent as TouchEvent;
            bool inProgress = _touchesInProgress.ContainsKey(touchEvent.Location.Id);

            if (touchEvent.Location.State == TouchLocationState.Released & inProgress)
            {
                _touchesInProgress.Remove(touchEvent.Location.Id);
            }

            if (touchEvent.Location.State == TouchLocationState.Released || !touchEvent.IsHandled)
            {
                return;
            }

            _touchesInProgress[touchEvent.Location.Id] = new TouchHandler(touchEvent.Location, touchEvent.Handler);
        }

        public TouchManager(IGUIManager guiManager)
        {
            if (guiManager == null)
            {
                throw new ArgumentNullException("guiManager");
            }

            _guiManager = guiManager;
            _touchesInProgress = new Dictionary<int, TouchHandler>();
        }

        public void Update()
        {
            TouchCollection touches = TouchPanel.GetState();

            foreach (TouchLocation touch in touches)
            {
                if (_touchesInProgress.ContainsKey(touch.Id))
                {
                    TouchHandler touchHandler = _touchesInProgress[touch.Id];

                    // A bound touch whose state equals the recorded one produces no event this
                    // frame.
                    if (touch.State != touchHandler.Location.State)
                    {
                        TouchEvent touchEvent = CreateTouchEvent(touch);
                        touchHandler.Handler.ReceiveEvent(touchEvent);

                        if (touchEvent.IsHandled)
                        {
                            HandleEventProcessingFinished(touchEvent);
                        }
                        else
                        {
                            // If the bound object does not handle it, the event falls back to the
                            // GUI manager's queue.
                            _guiManager.AddEvent(touchEvent);
                        }
                    }
                }
                else
                {
                    _guiManager.AddEvent(CreateTouchEvent(touch));
                }
            }
        }

        private TouchLocation CreateAdjustedLocation(TouchLocation original)
        {
            // Maps the raw panel position into scene space; the id and state are kept.
            Vector2 scenePosition = _guiManager.Scene.SceneManager.ViewportToScenePoint(original.Position);

            return new TouchLocation(original.Id, original.State, scenePosition);
        }

        private TouchEvent CreateTouchEvent(TouchLocation location)
        {
            return new TouchEvent(this, CreateAdjustedLocation(location));
        }

        private struct TouchHandler
        {
            public TouchLocation Location { get; private set; }

            public GUIObject Handler { get; private set; }

            public TouchHandler(TouchLocation location, GUIObject handler)
                : this()
            {
                Location = location;
                Handler = handler;
            }
        }
    }
}
