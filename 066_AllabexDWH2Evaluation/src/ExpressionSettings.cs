using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Dynamic.Core.Utils;
using Allabex.DWH2.Evaluation.Properties;

namespace Allabex.DWH2.Evaluation
{
    /// <summary>
    /// Настройки для построителя выражений.
    /// </summary>
    public static class ExpressionSettings
    {
        /// <summary>
        /// Получает обьекты FunctionDescription всех функций выбранной категории
        /// </summary>
        /// <param name="category">Enum категории функций/операторов</param>
        public static IEnumerable<string> GetFunctionNames(object category)
        {
            // Works only if category is one of the two enums; the cast to byte assumes that the
            // enums fit in a byte.
            return Functions.Values.Where(i => ((i.IsOperator) ? (category is OperatorCategory) : (category is FunctionCategory)) && i.Category == (byte)category).Select(i => i.Name);
        }

        /// <summary>
        /// Получает описания всех функций выражений, определённых в системе
        /// </summary>
        internal static Dictionary<string, FunctionDescription> Functions { get; private set; }

        /// <summary>
        /// Получает описания всех констант, определённых в системе
        /// </summary>
        internal static Dictionary<string, ConstantDescription> Constants { get; private set; }

        /// <summary>
        /// Флаг, определяющий, были ли инициализированы настройки построителя выражений.
        /// </summary>
        private static bool _isInitialized;

        /// <summary>
        /// Инициализирует настройки построителя выражений.
        /// </summary>
        public static void Initialize()
        {
            // The flag is not synchronized, so concurrent first calls may both load and the last
            // one wins.
            if (_isInitialized) return;
            try
            {
                var converter = XmlSerializator<GeneralFunctionDictionary>.DeSerialize(Resources.Functions);
                // Duplicate names in the resource throw here, and the wrapper reports it as a
                // deserialization error.
                Functions = converter.Functions.Cast<FunctionDescription>().ToDictionary(i => i.Name);

                var converter1 = XmlSerializator<GeneralConstantsDictionary>.DeSerialize(Resources.Constants);
                Constants = converter1.Constants.Cast<ConstantDescription>().ToDictionary(x => x.Name);

                // The flag is set only after both dictionaries load, so a failure leaves the
                // settings uninitialized and a later call tries again.
                _isInitialized = true;
            }
            catch (Exception exp)
            {
                throw new Exception("Ошибка при десериализации описаний редактора выражений", exp);
            }
        }

        /// <summary>
        /// Получает описание функции.
        /// </summary>
        /// <remarks>
        /// Если функция не зарегистрированна, возвращает <see cref="FunctionDescription.Empty"/>.
        /// </remarks>
        /// <param name="functionKey">Ключ функции.</param>
        /// <returns>Описание функции.</returns>
        public static FunctionDescription GetFunctionDescription(string functionKey)
        {
            ThrowIfNotInitialized();
            // Case-sensitive, unlike ExistsFunction.
            return Functions.ContainsKey(functionKey) ? Functions[functionKey] : FunctionDescription.Empty;
        }

        public static bool ExistsFunction(string functionKey)
        {
            ThrowIfNotInitialized();
            return Functions.Keys.Any(x => x.Equals(functionKey, StringComparison.InvariantCultureIgnoreCase));
        }

        private static void ThrowIfNotInitialized()
        {
            if (!_isInitialized)
                throw new Exception("Настройки построителя выражений не инициализированы!");
        }
    }
}
