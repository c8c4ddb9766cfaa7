// Stand-in for Prism's event aggregator (Prism.Events), which no package registry serves.
// Only the members DravoTo calls: GetEvent, PubSubEvent(<T>) Publish/Subscribe/Unsubscribe, ThreadOption.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Prism.Events
{
	/// <summary>
	/// Where a subscriber's handler runs.
	/// </summary>
	public enum ThreadOption
	{
		PublisherThread,
		UIThread
	}

	/// <summary>
	/// Gives one shared event object per event type.
	/// </summary>
	public interface IEventAggregator
	{
		TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
	}

	/// <summary>
	/// Keeps one instance of each event type; UI-thread handlers go to the synchronization context
	/// of the thread that created the aggregator.
	/// </summary>
	public class EventAggregator : IEventAggregator
	{
		private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
		private readonly SynchronizationContext uiContext = SynchronizationContext.Current;

		public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
		{
			lock (this.events)
			{
				if (!this.events.TryGetValue(typeof(TEventType), out var existing))
				{
					existing = new TEventType { UIContext = this.uiContext };
					this.events[typeof(TEventType)] = existing;
				}
				return (TEventType)existing;
			}
		}
	}

	/// <summary>
	/// Holds the subscriptions of one event and delivers a publication to every one of them.
	/// A subscriber is held by a weak reference, as Prism does by default, so a subscriber that is
	/// no longer used is collected (and its finalizer can unsubscribe) and then dropped.
	/// </summary>
	public abstract class EventBase
	{
		private class Subscription
		{
			public WeakReference Target;
			public MethodInfo Method;
			public Type DelegateType;
			public ThreadOption ThreadOption;

			/// <summary>
			/// The subscriber's delegate again, or null when its target has been collected.
			/// </summary>
			public Delegate GetAction()
			{
				if (this.Target == null)
				{
					return Delegate.CreateDelegate(this.DelegateType, this.Method);
				}
				var target = this.Target.Target;
				return target == null ? null : Delegate.CreateDelegate(this.DelegateType, target, this.Method);
			}
		}

		private readonly List<Subscription> subscriptions = new List<Subscription>();

		internal SynchronizationContext UIContext { get; set; }

		protected void InternalSubscribe(Delegate action, ThreadOption threadOption)
		{
			lock (this.subscriptions)
			{
				this.subscriptions.Add(new Subscription
				{
					Target = action.Target == null ? null : new WeakReference(action.Target),
					Method = action.Method,
					DelegateType = action.GetType(),
					ThreadOption = threadOption
				});
			}
		}

		protected void InternalUnsubscribe(Delegate action)
		{
			lock (this.subscriptions)
			{
				this.subscriptions.RemoveAll(s => s.Method == action.Method && (s.Target?.Target == action.Target));
			}
		}

		protected void InternalPublish(Action<Delegate> invoke)
		{
			var current = new List<KeyValuePair<Delegate, ThreadOption>>();
			lock (this.subscriptions)
			{
				foreach (var subscription in this.subscriptions.ToArray())
				{
					var action = subscription.GetAction();
					if (action == null)
					{
						this.subscriptions.Remove(subscription);
					}
					else
					{
						current.Add(new KeyValuePair<Delegate, ThreadOption>(action, subscription.ThreadOption));
					}
				}
			}
			foreach (var subscription in current)
			{
				if (subscription.Value == ThreadOption.UIThread && this.UIContext != null && SynchronizationContext.Current != this.UIContext)
				{
					this.UIContext.Post(_ => invoke(subscription.Key), null);
				}
				else
				{
					invoke(subscription.Key);
				}
			}
		}
	}

	/// <summary>
	/// An event without payload.
	/// </summary>
	public class PubSubEvent : EventBase
	{
		public void Subscribe(Action action) => this.Subscribe(action, ThreadOption.PublisherThread);

		public void Subscribe(Action action, ThreadOption threadOption) => this.InternalSubscribe(action, threadOption);

		public void Unsubscribe(Action action) => this.InternalUnsubscribe(action);

		public void Publish() => this.InternalPublish(d => ((Action)d)());
	}

	/// <summary>
	/// An event with a payload of type T.
	/// </summary>
	public class PubSubEvent<TPayload> : EventBase
	{
		public void Subscribe(Action<TPayload> action) => this.Subscribe(action, ThreadOption.PublisherThread);

		public void Subscribe(Action<TPayload> action, ThreadOption threadOption) => this.InternalSubscribe(action, threadOption);

		public void Unsubscribe(Action<TPayload> action) => this.InternalUnsubscribe(action);

		public void Publish(TPayload payload) => this.InternalPublish(d => ((Action<TPayload>)d)(payload));
	}
}
