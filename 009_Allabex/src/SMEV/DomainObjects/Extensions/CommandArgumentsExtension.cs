/*
 * Provides index-based access to the argument array of a CommandArguments instance. The typed
 * overload calls the untyped one, then casts the value, converting DataSetResult, DataTableResult
 * and DataRowResult values into DataSet, DataTable and DataRow when those types are requested.
 */
using System;
using System.Data;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.Core.Data;

namespace Allabex.SMEV.DomainObjects.Extensions
{
    /// <summary>
    /// Расширение методов класса Allabex.Core.Data.CommandArguments
    /// </summary>
    public static class CommandArgumentsExtension
    {
        /// <summary>
        /// Возвращает аргумент по индексу.
        /// </summary>
        /// <param name="arguments">Аргументы.</param>
        /// <param name="index">Индекс аргумента.</param>
        /// <returns>Аргумент.</returns>
        public static object GetArgument(this CommandArguments arguments, int index)
        {
            // The null-conditional sends both a null arguments object and a null Arguments array
            // here, and either case reports the parameter name arguments.
            if ((object[])arguments?.Arguments == null)
            {
                throw new ArgumentNullException(nameof(arguments));
            }
            // With three arguments, indexes 0 to 2 pass, while -1 or 3 throw.
            if (index < 0 || index >= ((object[])arguments.Arguments).Length)
            {
                throw new ArgumentOutOfRangeException($"Невозможно получить аргумент с индексом {index}. Всего аргументов { ((object[])arguments.Arguments).Length}.");
            }
            return ((object[])arguments.Arguments)[index];
        }

        /// <summary>
        /// Возвращает аргумент по индексу.
        /// </summary>
        /// <typeparam name="T">Запрашиваемый тип аргумента.</typeparam>
        /// <param name="arguments">Аргументы.</param>
        /// <param name="index">Индекс аргумента.</param>
        /// <returns>Аргумент.</returns>
        public static T GetArgument<T>(this CommandArguments arguments, int index)
        {
            // The null and range checks come from the untyped overload, so they also apply here.
            object arg = arguments.GetArgument(index);

            try
            {
                if (arg?.GetType() is Type type)
                {
                    // Only an exact runtime type matches. A cast from object to T applies no
                    // user-defined conversion, so the value is first cast to its own result type,
                    // then to the data type, then through object to T.
                    if (type == typeof(DataSetResult) && typeof(T) == typeof(DataSet))
                    {
                        return (T)(object)(DataSet)(DataSetResult)arg;
                    }
                    if (type == typeof(DataTableResult) && typeof(T) == typeof(DataTable))
                    {
                        return (T)(object)(DataTable)(DataTableResult)arg;
                    }
                    if (type == typeof(DataRowResult) && typeof(T) == typeof(DataRow))
                    {
                        return (T)(object)(DataRow)(DataRowResult)arg;
                    }
                }
                return (T)arg;
            }
            catch (InvalidCastException ex)
            {
                // The new exception names the index and both types and keeps the original as its
                // inner exception.
                var argType = arg?.GetType().FullName ?? "NULL";
                throw new InvalidCastException(
                    $"Невозможно привести аргумент {index} типа {argType} к типу {typeof(T)}",
                    ex);
            }
        }
    }
}
