/*
 * Exception marking a task as not supported. Its message, inner-exception and serialization
 * constructors pass everything unchanged to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.TasksProvider.Exceptions
{
	[Serializable]
	public class TaskNotSupportedException : Exception
	{
		public TaskNotSupportedException()
		{
		}

		public TaskNotSupportedException(string message) : base(message)
		{
		}

		public TaskNotSupportedException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected TaskNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
