/*
 * Base type for messages sent through the event bus; only derived classes can set its topic.
 */
namespace Controllers.EventBusSystem
{
    public class BaseEventBusMessage
    {
        public Topic MessageType { get; protected set; }
    }
}
