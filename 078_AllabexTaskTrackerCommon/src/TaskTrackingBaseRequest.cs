/*
 * Abstract base request that holds an event timestamp, settable fluently through At, plus
 * free-text log.
 */
using System;

namespace Allabex.TaskTracker.Common
{
	public abstract class TaskTrackingBaseRequest
	{
		public TaskTrackingBaseRequest At(DateTime dateTime)
		{
			// Passing default(DateTime) stamps the current local time instead.
			EventDateTime = dateTime == default ? DateTime.Now : dateTime;
			return this;
		}

		[System.Text.Json.Serialization.JsonInclude]
		public DateTime EventDateTime { get; private set; } = DateTime.Now;

		public string Log { get; set; }
	}

}
