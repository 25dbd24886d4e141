/*
 * Lazily created single bus that maps each topic to a list of subscribers and delivers messages to
 * them. Unsubscribe only blanks a subscriber's slot, and Publish or ClearEmptySubscribers later
 * removes blanked and destroyed entries, so lists shrink only during those backward walks.
 */
using System.Collections.Generic;

namespace Controllers.EventBusSystem
{
    public class EventBus
    {
        private static EventBus _instance;

        public static EventBus Instance
        {
            get { return _instance ?? (_instance = new EventBus());}
        }
        
        private readonly Dictionary<Topic, List<ISubscriber>> _allSubscribers = new Dictionary<Topic, List<ISubscriber>>();

        public void Subscribe(Topic topic, ISubscriber subscriber)
        {
            List<ISubscriber> subscribers;
            if (!_allSubscribers.TryGetValue(topic, out subscribers))
            {
                subscribers = new List<ISubscriber> { subscriber };
                _allSubscribers.Add(topic, subscribers);
            }
            else if (!subscribers.Contains(subscriber))
            {
                subscribers.Add(subscriber);
            }
        }

        public void Unsubscribe(Topic topic, ISubscriber subscription)
        {
            List<ISubscriber> subscribers;
            if (_allSubscribers.TryGetValue(topic, out subscribers))
            {
                for (var i = 0; i < subscribers.Count; i++)
                {
                    if (subscription.Equals(subscribers[i]))
                    {
                        // Blanking instead of removing leaves the list length unchanged even if
                        // this runs from inside a subscriber's handler during Publish.
                        subscribers[i] = null;
                    }
                }
            }
        }

        public void Publish(Topic topic, BaseEventBusMessage message = null)
        {
            if (_allSubscribers.ContainsKey(topic))
            {
                // Walking from the end lets RemoveAt drop entries without skipping any, and means
                // subscribers receive messages in reverse order of subscription.
                for (var i = _allSubscribers[topic].Count - 1; i >= 0; i--)
                {
                    var subscriber = _allSubscribers[topic][i];
                    // Equals(null) also catches a subscriber that is a destroyed Unity object,
                    // which compares equal to null while still referenced.
                    if (subscriber == null || subscriber.Equals(null))
                    {
                        _allSubscribers[topic].RemoveAt(i);
                    }
                    else
                    {
                        subscriber.ReceiveMessage(message);
                    }
                }
            }
        }

        public void ClearEmptySubscribers()
        {
            foreach (var item in _allSubscribers)
            {
                for (var i = item.Value.Count - 1; i >= 0; i--)
                {
                    var subscriber = item.Value[i];
                    if (subscriber == null || subscriber.Equals(null))
                    {
                        item.Value.RemoveAt(i);
                    }
                }
            }
        }
    }
}
