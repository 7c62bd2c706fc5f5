using System.Text;

namespace Allabex.ServiceFias.Extensions;

/// <summary>
/// Formats an exception and its nested exceptions as indented text for logs; any failure while
/// formatting yields an empty string instead of a throw.
/// </summary>
public static class ExceptionExtension
{
    /// <summary>
    /// Размер отступа по умолчанию
    /// </summary>
    public const int DEFAULT_INDENT = 3;

    /// <summary>
    /// Возвращает подробные данные об объекте типа <see cref="Exception"/>, включая всю иерархию вложенных 
    /// объектов типа <see cref="Exception"/>
    /// </summary>
    /// <param name="exception">Исключение для которого необходимо сформировать подробную информацию</param>
    /// <returns>Подробные данные об объекте типа <see cref="Exception"/></returns>
    public static string GetExtendedExceptionDetails(this System.Exception exception)
    {
        return GetExtendedObjectDetails(exception, 0);
    }

    /// <summary>
    /// Получить строковое представление объекта со всеми его
    /// атрибутами
    /// </summary>
    /// <param name="object">Объект</param>
    /// <param name="indent">Отступ в тексте от левого края. Кратно '   '.</param>
    /// <returns>Строковое представление</returns>
    private static string GetExtendedObjectDetails(this object @object, int indent)
    {
        // Each nesting level adds DEFAULT_INDENT spaces, so indent 2 gives a six-space prefix on
        // every property line.
        try
        {
            string spaceForward = new string(' ', DEFAULT_INDENT);
            string space = string.Join(
                string.Empty, Enumerable.Repeat(spaceForward, indent).ToArray());
            StringBuilder str = new StringBuilder(space);

            var type = @object.GetType();
            str.AppendLine("Type: " + type.FullName);

            //свойства типа PropertyInfo, для читаемых  и не являющихся StackTrace-свойствами
            var properties = type.GetProperties(System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Instance)
                .Where(p => p.CanRead && !p.Name.Equals("StackTrace"));

            foreach (var property in properties)
            {
                try
                {
                    // A property getter that throws is swallowed by the empty catch below, so one
                    // bad property never aborts the whole dump.
                    object? value = property.GetValue(@object, null);
                    if (value != null)
                    {
                        // Nested exceptions recurse one level deeper; the InnerException marker is
                        // only added for that property name.
                        if (value is System.Exception exception)
                        {
                            str.AppendLine($"{space}{property.Name}:");
                            str.AppendLine(exception.GetExtendedObjectDetails(indent + 1));
                            if (property.Name.Equals("InnerException"))
                            {
                                // The marker text follows the current culture only for ru-RU;
                                // every other culture gets the English text.
                                string message = System.Globalization.CultureInfo.CurrentCulture.ToString() == "ru-RU"
                                    ? "--- Конец трассировки внутреннего стека исключений ---"
                                    : "--- End of inner exception stack trace ---";
                                str.AppendLine($"{spaceForward + space}{message}");
                            }
                        }
                        else
                        {
                            if (value is System.Collections.IDictionary dict)
                            {
                                // Empty dictionaries, such as an unused Data, are left out
                                // entirely.
                                if (dict.Count > 0)
                                {
                                    str.AppendLine($"{space}{property.Name}: {value}");
                                    str.AppendLine($"{spaceForward + space}count={dict.Count}");
                                    foreach (System.Collections.DictionaryEntry elem in dict)
                                    {
                                        str.AppendLine($"{spaceForward + space}[{elem.Key}]:[{elem.Value}]");
                                    }
                                }
                            }
                            else
                            {
                                string objstr = value.ToString();
                                // Values whose ToString is null or empty are dropped to keep the
                                // log short.
                                if (!string.IsNullOrEmpty(objstr))
                                {
                                    str.AppendLine($"{space}{property.Name}: {value}");
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            // StackTrace was excluded from the property pass so it can be printed here line by
            // line with the current indent.
            if (@object is System.Exception ex)
            {
                str.AppendLine($"{space}StackTrace:");
                if (!string.IsNullOrEmpty(ex.StackTrace))
                {
                    string[] stack = ex.StackTrace.Split(
                        new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string line in stack)
                    {
                        str.AppendLine($"{space}{line}");
                    }
                }
            }

            //Убрать последний перевод строки (new line)
            str.Length -= Environment.NewLine.Length;
            // The length is cut by the length of Environment.NewLine to drop only the final line
            // break written by AppendLine.
            return str.ToString();
        }
        catch { return string.Empty; }
    }
}
