/*
 * Lets a caller await a macro's outcome as a Task. Configure sets the macro's completion and
 * failure task names to this class's constants and stores a context holding the result callback
 * and a completion source in the macro's Arguments. When the macro finishes, the handler
 * registered under the matching Task name fetches that context and either runs the callback and
 * sets its result, or faults the task with the given error. Configure must therefore run before
 * the macro completes, or the handlers find no context.
 */
using System;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.MacroSystem;
using Allabex.Core.Tasks;

namespace Allabex.SMEV.DomainModels.MacroSystem
{
    /// <summary>
    /// Синхронный запуск макроса
    /// </summary>
    public static class MacroSequenceSync
    {
        /// <summary>
        /// These names are used both as the attribute keys on the handlers and as the values
        /// written into the macro, so the two must stay identical.
        /// </summary>
        private const string MACRO_COMPLETED = "SmevMacroSequenceSyncCompleted";

        private const string MACRO_FAILED = "SmevMacroSequenceSyncFailed";

        private const string MACRO_CONTEXT = "SmevMacroSequenceSyncContext";


        /// <summary>
        /// Выполнить макрос синхронно
        /// </summary>
        public static Task<TResult> Configure<TResult>(MacroSequence macro, Func<MacroSequence, Task<TResult>> getResultAsync)
        {
            if (getResultAsync is null) throw new ArgumentNullException(nameof(getResultAsync));

            // The typed callback is boxed to object so the shared context can hold any result
            // type; TaskConverter then turns the object task back into Task<TResult>.
            Task<object> objectTask = Configure(macro, async macroSeq => (object)await getResultAsync(macroSeq));
            var converter = new TaskConverter<TResult>();
            return converter.Convert(objectTask);
        }

        /// <summary>
        /// Выполнить макрос синхронно
        /// </summary>
        private static Task<object> Configure(MacroSequence macro, Func<MacroSequence, Task<object>> getResultAsync)
        {
            if (getResultAsync is null) throw new ArgumentNullException(nameof(getResultAsync));

            //Конфигурим таски на завершение работы макроса
            macro.OnCompleteTaskName = MACRO_COMPLETED;
            macro.OnFailedTaskName = MACRO_FAILED;
            var context = new MacroSequenceSyncContext { GetResultAsync = getResultAsync };
            // The context travels inside the macro itself, which is how the static handlers later
            // reach the same completion source.
            macro.Arguments.Add(MACRO_CONTEXT, context);
            //Возвращем задачу ожидания
            return context.Tcs.Task;
        }

        /// <summary>
        /// Обработчик задачи по причине успешного завершения работы макроса
        /// </summary>
        [Task(MACRO_COMPLETED)]
        public static async Task MacroSequenceSyncCompletedAsync(MacroSequence macro)
        {
            // The indexer assumes Configure stored the context on this macro.
            var context = (MacroSequenceSyncContext)macro.Arguments[MACRO_CONTEXT];
            try
            {
                // A null callback completes with null; any exception from the callback faults the
                // awaited task instead of escaping the handler.
                object result = context.GetResultAsync is null ? null : await context.GetResultAsync(macro);
                context.Tcs.SetResult(result);
            }
            catch (Exception e)
            {
                context.Tcs.SetException(e);
            }
        }

        /// <summary>
        /// Обработчик задачи по причине неуспешного завершения работы макроса
        /// </summary>
        [Task(MACRO_FAILED)]
        public static void MacroSequenceSyncFailed(MacroSequence macro, Exception error)
        {
            var context = (MacroSequenceSyncContext)macro.Arguments[MACRO_CONTEXT];
            // The macro's failure is surfaced to the awaiting caller as the task's exception.
            context.Tcs.SetException(error);
        }
    }
}
