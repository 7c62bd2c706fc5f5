using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing.Text;
using System.Drawing.Imaging;

namespace Allabex.Core.MonoControls.Grid
{
	class MonoGridUtils
	{
		/// <summary>
		/// Проверяет является ли заданный енумератор набором флагов. 
		/// </summary>
		private static bool IsEnumFlags(Type enumType)
		{
            // Inherited attributes are included, so a Flags attribute found through the type
            // hierarchy also counts.
            var attrs = enumType.GetCustomAttributes(typeof(FlagsAttribute), true);

            return attrs != null && attrs.Length > 0;
        }

		/// <summary>
		/// Проверяет, что перечисление содержит значение, заданное аргументом.
		/// </summary>
		/// <param name="enumType">Тип перечисления.</param>
		/// <param name="enumVal">Значение перечисления.</param>
		/// <exception cref="InvalidEnumArgumentException">Если перечисление не содержит значение, заданное аргументом.</exception>
		internal static void ValidateEnum(Type enumType, object enumVal)
		{
			// Flags enums skip the defined-value check entirely, so combined bits such as 1|2 are
			// accepted. The cast to int assumes an int-based enum; another underlying type makes
			// the cast itself throw.
			if (!Enum.IsDefined(enumType, enumVal) && !MonoGridUtils.IsEnumFlags(enumType))
				throw new InvalidEnumArgumentException(enumType.Name, (int)enumVal, enumType);
		}

		/// <summary>
		/// Проверяет, что перечисление содержит значение, заданное аргументом.
		/// </summary>
		/// <param name="argumentName">Имя аргумента, задающего тип перечисления.</param>
		/// <param name="enumType">Тип перечисления.</param>
		/// <param name="enumVal">Значение перечисления.</param>
		/// <exception cref="InvalidEnumArgumentException">Если перечисление не содержит значение, заданное аргументом.</exception>
		internal static void ValidateEnum(string argumentName, Type enumType, object enumVal)
		{
			// Same rule as the overload above, but the exception reports the caller's argument
			// name instead of the enum type name.
			if (!Enum.IsDefined(enumType, enumVal) && !MonoGridUtils.IsEnumFlags(enumType))
				throw new InvalidEnumArgumentException(argumentName, (int)enumVal, enumType);
			}

		/// <summary>
		/// Проверяет, что аргумент задан.
		/// </summary>
		/// <param name="paramName">Имя проверяемого аргумента.</param>
		/// <param name="val">Проверяемый аргумент.</param>
		/// <exception cref="ArgumentNullException">Если аргумент имеет значение null.</exception>
		internal static void ValidateNull(string paramName, object val)
		{
			if (val == null)
				throw new ArgumentNullException(paramName);
		}

		/// <summary>
		/// Проверяет, что объект задан.
		/// </summary>
		/// <param name="val">Проверяемый аргумент.</param>
		/// <exception cref="ArgumentNullException">Если объект имеет значение null.</exception>
		internal static void ValidateNull(object val)
		{
			// The exception carries no parameter name; prefer the overload that takes one.
			if (val == null)
				throw new ArgumentNullException();
		}
	}
}
