using System;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Набор методов для работы с потенциально пустыми объектами
    /// </summary>
    public static class ObjectNullUtils
    {
        /// <summary>
        /// Если объект не пуст, выполняет переданное выражение. В противном случае возвращает пустоту
        /// </summary>
        /// <typeparam name="T">Тип объекта, с которым выполняется работа</typeparam>
        /// <typeparam name="TResult">Тип результата выражения над объектом</typeparam>
        /// <param name="subject">Объект, с которым работаем</param>
        /// <param name="expression">Выражение над объектом</param>
        public static TResult IfNotNull<T, TResult>(this T subject, Func<T, TResult> expression)
            where T : class
        {
            // With no default supplied, a null subject yields default(TResult), for example null
            // for references or 0 for int.
            return IfNotNull(subject, expression, default(TResult));
        }

        /// <summary>
        /// Если объект не пуст, выполняет переданное выражение. В противном случае возвращает значение по умолчанию
        /// </summary>
        /// <typeparam name="T">Тип объекта, с которым выполняется работа</typeparam>
        /// <typeparam name="TResult">Тип результата выражения над объектом</typeparam>
        /// <param name="subject">Объект, с которым работаем</param>
        /// <param name="expression">Выражение над объектом</param>
        /// <param name="defaultValue">Значение по умолчанию</param>
        public static TResult IfNotNull<T, TResult>(this T subject, Func<T, TResult> expression, TResult defaultValue)
            where T : class
        {
            // The expression is checked before the subject, so a null expression throws even when
            // the subject is null.
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            
            if (subject != null)
            {
                return expression(subject);
            }

            return defaultValue;
        }

        /// <summary>
        /// Если объект не пуст, выполняет переданный экшен. В противном случае не выполняет ничего
        /// </summary>
        /// <typeparam name="T">Тип объекта, с которым выполняется работа</typeparam>
        /// <param name="subject">Объект, с которым работаем</param>
        /// <param name="expression">Действие над объектом</param>
        public static void IfNotNull<T>(this T subject, Action<T> expression)
             where T : class
        {
            // Like the function overload, a null action throws regardless of whether the subject
            // is null.
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            if (subject != null)
            {
                expression(subject);
            }
        }
    }
}
