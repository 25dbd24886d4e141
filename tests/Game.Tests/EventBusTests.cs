/*
 * Tests the event bus with a listener that only counts the messages it receives: three listeners
 * subscribe to one topic, then one unsubscribes and another's GameObject is destroyed, and a
 * single publish must reach only the remaining one.
 */
using Controllers.EventBusSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EventBusTests
	{
		private class Listener : MonoBehaviour, ISubscriber
		{
			public int Received;

			public void ReceiveMessage(BaseEventBusMessage baseMessage)
			{
				Received++;
			}
		}

		[Fact]
		public void PublishReachesLiveSubscribersAndPrunesDestroyedAndUnsubscribedOnes()
		{
			var bus = new EventBus();
			var live = new GameObject("live").AddComponent<Listener>();
			var destroyed = new GameObject("destroyed").AddComponent<Listener>();
			var gone = new GameObject("gone").AddComponent<Listener>();
			bus.Subscribe(Topic.EnvironmentChanged, live);
			bus.Subscribe(Topic.EnvironmentChanged, destroyed);
			bus.Subscribe(Topic.EnvironmentChanged, gone);
			bus.Unsubscribe(Topic.EnvironmentChanged, gone);
			// DestroyImmediate removes the object at once, so the publish below meets a destroyed
			// Unity object rather than one that is only waiting to be destroyed.
			Object.DestroyImmediate(destroyed.gameObject);

			bus.Publish(Topic.EnvironmentChanged);

			Assert.Equal(1, live.Received);
			Assert.Equal(0, destroyed.Received);
			Assert.Equal(0, gone.Received);
		}
	}
}
