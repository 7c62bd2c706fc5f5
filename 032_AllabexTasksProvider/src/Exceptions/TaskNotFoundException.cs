/*
 * Exception thrown when a task key has no registration. The key constructor formats a localized
 * message around the requested id, and the serialization constructor lets the exception be
 * serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.TasksProvider.Exceptions
{
	[Serializable]
	public class TaskNotFoundException : Exception
	{
		public TaskNotFoundException(string taskId)
			: base(string.Format(LocalizableResources.TaskNotFoundException_TaskNotFoundException_Задача___0___не_зарегистрирована__Возможно__используется_устаревшая_версия_клиентской_части_программы_, taskId))
		{
		}

		public TaskNotFoundException()
		{
		}

		public TaskNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
