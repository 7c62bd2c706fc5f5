/*
 * Extension methods that read positional entries from a CommandArguments instance. The object
 * overload checks the instance, its Arguments array and the index. The generic overload reuses it
 * and then casts, so every failure ends as an ArgumentException with a Russian message.
 */
using System;
using Allabex.Core.Data;

namespace Allabex.Smev.Utils.Utils
{
    public static class CommandArgumentsUtils
    {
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

            // Valid indexes run from 0 to Length - 1, so for three arguments both -1 and 3 are
            // rejected here.
            if (index < 0 || index >= arguments.Arguments.Length)
            {
                string message = string.Format("Невозможно получить аргумент с индексом {0}. Всего аргументов {1}.", index, arguments.Arguments.Length);
                throw new ArgumentException(message);
            }

            return arguments.Arguments[index];
        }

        public static T GetArgument<T>(this CommandArguments arguments, int index)
        {
            object arg = arguments.GetArgument(index);

            try
            {
                // This is a plain cast from object, so a boxed int requested as long fails, and so
                // does null requested as a non-nullable value type; the catch reports the actual
                // type, or NULL.
                return (T) arg;
            }
            catch (Exception)
            {
                string argType = arg == null ? "NULL" : arg.GetType().FullName;
                string message = string.Format("Невозможно привести аргумент {0} типа {1} к типу {2}", index, argType, typeof (T));
                throw new ArgumentException(message);
            }
        }
    }
}
