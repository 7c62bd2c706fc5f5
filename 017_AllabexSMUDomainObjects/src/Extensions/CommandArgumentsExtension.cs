using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using System;

namespace Allabex.SMU.DomainObjects.Extensions
{
    /// <summary>
    /// Реализует расширения для <see cref="CommandArguments"/>.
    /// </summary>
    public static class CommandArgumentsExtension
    {
        /// <summary>Создаёт экземпляр <see cref="CommandArguments"/>.</summary>
        /// <param name="dataSource">Ресурс данных, связанный с аргументами команды.</param>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Экземпляр <see cref="CommandArguments"/>.</returns>
        public static CommandArguments CreateCommandArguments(this DataSource dataSource, params object[] arguments)
        {
            return CreateCommandArguments (dataSource, null, arguments);
        }

        /// <summary>Создаёт экземпляр <see cref="CommandArguments"/>.</summary>
        /// <param name="dataSource">Ресурс данных, связанный с аргументами команды.</param>
        /// <param name="cancellationInfo">Параметры отмены задачи, из которых берётся <see cref="ICancellationInfo.CancelTokenId"/>.</param>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Экземпляр <see cref="CommandArguments"/>.</returns>
        public static CommandArguments CreateCommandArguments(this DataSource dataSource, ICancellationInfo cancellationInfo, params object[] arguments)
        {
            return new CommandArguments (dataSource)
            {
                Arguments = arguments,
                CancelToken = GetCancelTokenId(cancellationInfo)
            };
        }

        /// <summary>Возвращает идентификатор токена отмены из указанного экземпляра <see cref="ICancellationInfo"/>.</summary>
        /// <param name="cancellationInfo">Параметры отмены задачи.</param>
        /// <returns>Идентификатор токена отмены.</returns>
        public static Guid GetCancelTokenId(this ICancellationInfo cancellationInfo)
        {
            return cancellationInfo == null ? Guid.Empty : cancellationInfo.CancelTokenId;
        }

        /// <summary>Извлекает аргумент по индексу из <see cref="CommandArguments.Arguments"/>.</summary>
        /// <param name="arguments">Аргументы выполняемой команды.</param>
        /// <param name="index">Индекс аргумента.</param>
        /// <returns>Значение аргумента.</returns>
        public static object GetArgument(this CommandArguments arguments, int index)
        {
            if (arguments == null)
                throw new ArgumentException("Не указаны аргументы команды адаптера");
            if (arguments.Arguments == null)
                throw new ArgumentException("Не указаны аргументы метода");
            if (index < 0 || index >= arguments.Arguments.Length)
                throw new ArgumentException(string.Format("Невозможно получить аргумент с индексом {0}. Всего аргументов {1}.", 
                    index, arguments.Arguments.Length));

            return arguments.Arguments[index];
        }

        /// <summary>Извлекает аргумент по индексу из <see cref="CommandArguments.Arguments"/>.</summary>
        /// <typeparam name="T">Ожидаемый тип аргумента.</typeparam>
        /// <param name="arguments">Аргументы выполняемой команды.</param>
        /// <param name="index">Индекс аргумента.</param>
        /// <returns>Значение аргумента.</returns>
        public static T GetArgument<T>(this CommandArguments arguments, int index)
        {
            var argument = arguments.GetArgument (index);
            try
            {
                return (T) argument;
            }
            catch (Exception)
            {
                var argumentTypeName = argument == null ? "NULL" : argument.GetType ().FullName;
                throw new ArgumentException (string.Format("Невозможно привести аргумент {0} типа {1} к типу {2}", index, argumentTypeName, typeof(T)));
            }
        }
    }
}
