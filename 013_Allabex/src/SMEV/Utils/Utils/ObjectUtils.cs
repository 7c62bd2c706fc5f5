using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Utils;
using Allabex.Smev.Utils.Utils;

namespace Allabex.Smev.Utils.Utils
{
    /// <summary>
    /// Расширение для типа object.
    /// </summary>
    public static class ObjectUtils
    {
        /// <summary>
        /// Проверяет содержит ли массив передаваемый объект.
        /// </summary>
        /// <typeparam name="TObject">Тип объекта.</typeparam>
        /// <param name="objects">Массив.</param>
        /// <param name="obj">Объект.</param>
        public static Boolean Contains<TObject>(
            this TObject[] objects,
            TObject obj)
        {
            // The array is copied into a list and searched with the default equality comparer.
            return new List<TObject>(objects).Contains(obj);
        }

        /// <summary>
        /// Возвращает индекс передаваемого объекта в массиве.
        /// </summary>
        /// <typeparam name="TObject">Тип объекта.</typeparam>
        /// <param name="objects">Массив.</param>
        /// <param name="obj">Объект.</param>
        public static Int32 IndexOf<TObject>(
            this TObject[] objects,
            TObject obj)
        {
            return new List<TObject>(objects).IndexOf(obj);
        }

        /// <summary>
        /// Приводит объект к указанному типу.
        /// </summary>
        /// <typeparam name="T">Тип.</typeparam>
        /// <param name="obj">Объект.</param>
        /// <returns>Объект в указанном типе.</returns>
        public static T To<T>(this Object obj)
        {
            // Null, DBNull or empty input returns the default of T without attempting a
            // conversion.
            if (Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(obj))
            {
                return (T)TypeUtils.GetDefaultValue<T>();
            }

            // Floating-point targets are converted from the string form after
            // TypeUtils.CorrectNumberFormat, not from the object's own type.
            if (TypeUtils.IsFloat(typeof (T)))
            {
                obj = TypeUtils.CorrectNumberFormat(obj.ToString());
            }

            // Values that Convert.ChangeType cannot convert throw here. No default is substituted.
            return (T)Convert.ChangeType(obj, typeof(T));
        }

        /// <summary>
        /// Приводит объект к указанному типу.
        /// </summary>
        /// <param name="obj">Объект.</param>
        /// <param name="type">Тип.</param>
        /// <returns>Объект в указанном типе.</returns>
        public static Object To(this Object obj, Type type)
        {
            if (Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(obj))
            {
                return TypeUtils.GetDefaultValue(type);
            }

            if (TypeUtils.IsFloat(type))
            {
                obj = TypeUtils.CorrectNumberFormat(obj.ToString());
            }

            return Convert.ChangeType(obj, type);
        }

        /// <summary>
        /// Приводит список объектов к указанному типу.
        /// </summary>
        /// <typeparam name="T">Тип.</typeparam>
        /// <param name="objects">Объекты.</param>
        /// <returns>Объекты в указанном типе.</returns>
        public static List<T> ToList<T>(this List<Object> objects)
        {
            var result = new List<T>();

            foreach (var val in objects)
                result.Add(val.To<T>());

            return result;
        }

        /// <summary>
        /// Проеряет является ли объект целым числом.
        /// </summary>
        /// <typeparam name="TObject">Тип объекта.</typeparam>
        /// <param name="obj">Объект.</param>
        /// <returns>Объект является числом.</returns>
        public static Boolean IsInt<TObject>(this TObject obj)
        {
            Int32 num;
            // Int32.TryParse uses the current culture, so "42" passes but "42.0" and "4 2" fail.
            return Int32.TryParse(obj.ToString(), out num);
        }

        /// <summary>
        /// Проеряет является ли объект целым числом.
        /// </summary>
        /// <typeparam name="TObject">Тип объекта.</typeparam>
        /// <param name="obj">Объект.</param>
        /// <returns>Объект является числом.</returns>
        public static Boolean IsInt<TObject>(this TObject obj, out Int32 num)
        {
            // Null, DBNull or empty input sets num to 0 and yields false. The out value is
            // therefore always assigned, and ToString is never called on such input.
            return Core.Utils.Utils.IsNullOrDBNullOrEmpty(obj)
                ? (num = 0) != 0
                : Int32.TryParse(obj.ToString(), out num);
        }
    }
}
