using System;
using Allabex.Core.Data;

namespace Allabex.SMU.DomainObjects.Utils
{
    public static class CommandArgumentsUtils
    {
        /// <summary>
        /// Получить аргумент команды по его порядковому индексу
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>
        /// <param name="index">Порядковый индекс аргумента</param>
        /// <returns>Аргумент команды</returns>
        public static object GetArgument(this CommandArguments arguments, int index)
        {
            if (arguments == null)
            {
                throw new ArgumentException("Не указаны аргументы команды адаптера");
            }

            if (arguments.Arguments == null)
            {
                throw new ArgumentException("Не указаны аргументы метода");
            }

            // The upper bound keeps an out-of-range index from raising IndexOutOfRangeException,
            // so every failure here stays an ArgumentException.
            if (index < 0 || index >= arguments.Arguments.Length)
            {
                throw new ArgumentException($"Невозможно получить аргумент с индексом {index}. Всего аргументов {arguments.Arguments.Length}.");
            }

            return arguments.Arguments[index];
        }

        /// <summary>
        /// Получить аргумент команды по его порядковому индексу
        /// </summary>
        /// <typeparam name="T">Тип аргумента</typeparam>
        /// <param name="arguments">Аргументы команды</param>
        /// <param name="index">Порядковый индекс аргумента</param>
        /// <returns>Аргумент команды</returns>
        public static T GetArgument<T>(this CommandArguments arguments, int index)
        {
            object result = GetArgument(arguments, index);

            try
            {
                // Only an unboxing or reference cast happens here, with no numeric widening: a
                // boxed int asked for as long fails and ends in the ArgumentException below. A
                // null result passes for reference and nullable T but throws for a value type.
                return (T)result;
            }
            catch (Exception)
            {
                // The failed value has no type when it is null, so the message shows the text NULL
                // instead of a type name.
                string rt = result == null ? "NULL" : result.GetType().FullName;
                throw new ArgumentException($"Невозможно привести аргумент {index} типа {rt} к типу {typeof(T)}");
            }
        }
    }
}
