/*
 * Extension helpers that read and write a macro's named Arguments entries and reach its document
 * data. Overloads taking a MacroSequenceArguments value turn the enum member into its name and
 * hand off to the string-keyed overloads, so both forms share the same entries. GetOrAddArgument
 * creates a value only when the key is absent and stores it, so later reads by either overload see
 * that same object. The dictionary-arguments helpers and GetObjectParameters are thin wrappers
 * over these lookups for specific keys.
 */
using System;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.DomainModels.MacroSystem;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.SMEV.DomainModels.Extensions;

namespace Allabex.SMEV.DomainModels.MacroSystem
{
    /// <summary>
    /// Расширения для макросов
    /// </summary>
    public static class MacroSequenceExtensions
    {

        /// <summary>
        /// Получить данные модели документа
        /// </summary>
        public static DataSet GetData(this MacroSequence macro)
        {
            // A macro with no document model yields null rather than an exception; a null macro
            // itself is not guarded here.
            var model = macro.DocumentModel;
            return model?.GetData();
        }

        /// <summary>
        /// Получить аргумент макроса
        /// </summary>
        /// <typeparam name="T">Тип аргумента</typeparam>
        /// <param name="argument">Аргумент</param>
        /// <param name="defaultValue">Значение по умолчанию, если аргумента нет</param>
        public static T GetArgument<T>(this MacroSequence macro, MacroSequenceArguments argument, T defaultValue = default)
        {
            // The key is the enum member's name, e.g. MacroSequenceArguments.DictionaryArguments
            // becomes "DictionaryArguments".
            string argumentName = argument.GetArgumentName();
            return macro.GetArgument<T>(argumentName, defaultValue);
        }
        public static T GetArgument<T>(this MacroSequence macro, string argumentName, T defaultValue = default)
        {
            // defaultValue is used only when the key is absent; a stored value of a different type
            // fails at the cast instead of falling back to the default.
            return macro.Arguments.TryGetValue(argumentName, out object value) ? (T)value : defaultValue;
        }

        /// <summary>
        /// Получить или добавить значение аргумента
        /// </summary>
        public static T GetOrAddArgument<T>(this MacroSequence macro, MacroSequenceArguments argument, Func<T> getValue)
        {
            string argumentName = argument.GetArgumentName();
            return macro.GetOrAddArgument<T>(argumentName, getValue);
        }
        public static T GetOrAddArgument<T>(this MacroSequence macro, string argumentName, Func<T> getValue)
        {
            // Unlike GetArgument, every input is validated up front, so a null macro, empty name
            // or missing factory fails before the dictionary is touched.
            if (macro is null)
                throw new ArgumentNullException(nameof(macro));
            if (string.IsNullOrEmpty(argumentName))
                throw new ArgumentNullException(nameof(argumentName));
            if (getValue is null)
                throw new ArgumentNullException(nameof(getValue));


            // The factory runs only on a miss, so an existing entry is returned as is and getValue
            // is not invoked.
            if (macro.Arguments.TryGetValue(argumentName, out object value))
                return (T)value;

            T result = getValue();
            // The created value is kept under the name, so the next call with the same key returns
            // this instance.
            macro.Arguments.Add(argumentName, result);
            return result;
        }



        /// <summary>
        /// Получить строковое представление аргумента
        /// </summary>
        public static string GetArgumentName(this MacroSequenceArguments argument)
        {
            // Enum ToString gives the member name; a value not defined in the enum comes out as
            // its number, which then works as a distinct key.
            return argument.ToString();
        }


        /// <summary>
        /// Получить аргументы макросу для просмтра справочника
        /// </summary>
        public static DictionaryArguments GetDictionaryArguments(this MacroSequence macro)
        {
            // Returns the default when nothing has been stored yet; CreateDictionaryArguments is
            // the variant that guarantees an entry.
            return macro.GetArgument<DictionaryArguments>(MacroSequenceArguments.DictionaryArguments);
        }

        /// <summary>
        /// Создать аргументы макросу для просмтра справочника
        /// </summary>
        public static DictionaryArguments CreateDictionaryArguments(this MacroSequence macro)
        {
            // Repeated calls return the same stored DictionaryArguments, so settings written
            // through one reference are seen by the others.
            return macro.GetOrAddArgument(MacroSequenceArguments.DictionaryArguments, () => new DictionaryArguments());
        }

        /// <summary>
        /// Получить объект параметры макроса
        /// </summary>
        public static SerializableStringDictionary GetObjectParameters(this MacroSequence macro)
        {
            // A null macro gives null here, in contrast to GetOrAddArgument which throws.
            if (macro is null)
                return null;

            // Each missing entry is passed on as null, and MacroUtils.GetObjectParameters builds
            // the result from the names and values pair.
            string names = macro.Arguments.TryGetValue("X_PARAMNAMES", out object parametersNamesObject) ? (string)parametersNamesObject : null;
            KSAdapterClass ksAdapter = macro.Arguments.TryGetValue("X_PARAMVALUES", out object parameterValuesObject) ? (KSAdapterClass)parameterValuesObject : null;
            return MacroUtils.GetObjectParameters(names, ksAdapter);
        }
    }
}
