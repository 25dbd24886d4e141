/*
 * Contract for objects that receive event-bus messages, plus the names of the bus topics.
 */
namespace Controllers.EventBusSystem
{
	public interface ISubscriber
	{
        void ReceiveMessage(BaseEventBusMessage baseMessage);
    }

	public enum Topic
	{
		EnvironmentChanged
    }

}
