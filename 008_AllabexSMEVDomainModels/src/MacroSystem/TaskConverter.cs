using System;
using System.Threading.Tasks;
using Allabex.Utilities;

namespace Allabex.SMEV.DomainModels.MacroSystem
{
    /// <summary>
    /// Конвертер Task-ов
    /// </summary>
    /// <typeparam name="TResult">Тип результата</typeparam>
    public class TaskConverter<TResult> : TaskConverter
    {
        /// <inheritdoc />
        public TaskConverter()
            : base(typeof(TResult))
        {

        }

        /// <summary>
        /// Конвертировать задачу в Task[TResult]
        /// </summary>
        /// <param name="task">Задача</param>
        /// <returns>Task[TResult]</returns>
        public Task<TResult> Convert(Task<object> task)
        {
            object result = base.Convert( task);
            
            // The direct cast throws InvalidCastException if the base result is not a
            // Task<TResult>; a null result passes through as null.
            return (Task<TResult>)result;
        }
    }
}
