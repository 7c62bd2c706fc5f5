using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Allabex.Utilities
{
    /// <summary>
    /// Converts a Task[object] into a Task of the result type given at construction (as object): the
    /// result is cast when the task completes, its fault or cancellation passes on.
    /// </summary>
    public class TaskConverter
    {
        private readonly MethodInfo m_convert;

        public TaskConverter(Type resultType)
        {
            m_convert = typeof(TaskConverter).GetMethod(nameof(ConvertTask), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(resultType);
        }

        /// <summary>
        /// Конвертировать задачу; returns the Task of the result type
        /// </summary>
        public object Convert(Task<object> task)
        {
            return m_convert.Invoke(null, new object[] { task });
        }

        private static async Task<TResult> ConvertTask<TResult>(Task<object> task)
        {
            return (TResult)await task;
        }
    }
}
