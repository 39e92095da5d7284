/*
 * Callback that GUIEvent.SetHandled invokes on the object that created the event.
 */
using Raldavan.Game.GUI.Events;

namespace Raldavan.Game.GUI.Events
{
    public interface IGUIEventProducer
    {
        void HandleEventProcessingFinished(GUIEvent guiEvent);
    }

}
