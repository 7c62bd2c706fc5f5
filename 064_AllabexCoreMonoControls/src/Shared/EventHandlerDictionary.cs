using System;
using System.Collections.Generic;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// Holds the event handlers of a control by event key; handlers added under one key are
	/// combined into one multicast delegate.
	/// </summary>
	public class EventHandlerDictionary
	{
		private readonly Dictionary<object, Delegate> handlers;

		public EventHandlerDictionary(int capacity)
		{
			this.handlers = new Dictionary<object, Delegate>(capacity);
		}

		/// <summary>
		/// The handlers under the key, or null.
		/// </summary>
		public Delegate this[object key]
		{
			get
			{
				Delegate handler;
				return this.handlers.TryGetValue(key, out handler) ? handler : null;
			}
			set
			{
				if (value == null)
					this.handlers.Remove(key);
				else
					this.handlers[key] = value;
			}
		}

		public void AddHandler(object key, Delegate value)
		{
			this[key] = Delegate.Combine(this[key], value);
		}

		public void RemoveHandler(object key, Delegate value)
		{
			this[key] = Delegate.Remove(this[key], value);
		}

		/// <summary>
		/// Adds all the handlers of another dictionary.
		/// </summary>
		public void AddHandlers(EventHandlerDictionary source)
		{
			if (source == null)
				return;

			foreach (KeyValuePair<object, Delegate> pair in source.handlers)
				this.AddHandler(pair.Key, pair.Value);
		}
	}
}
