/*
 * Base GUI event that records which object handled it and, once a handler is set, notifies the
 * producer that created it, if there is one.
 */
namespace Raldavan.Game.GUI.Events
{
    public class GUIEvent
    {
        private IGUIEventProducer _producer;

        public GUIObject Handler { get; private set; }

        public bool IsHandled
        {
            get { return Handler != null; }
        }

        public GUIEvent(IGUIEventProducer producer)
        {
            _producer = producer;
        }

        /// <summary>
        /// Passing null leaves IsHandled false, but the producer is still notified.
        /// </summary>
        public void SetHandled(GUIObject handler)
        {
            Handler = handler;

            if (_producer != null)
            {
                _producer.HandleEventProcessingFinished(this);
            }
        }
    }
}
