using System.Collections.Generic;
using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Evaluation.Manager;
using Allabex.DWH2.Dynamic.Core.Evaluation.Model;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;

namespace Allabex.DWH2.Evaluation.EvalExpressions
{
    /// <summary>
    /// Менеджер выражений. Выполняет основные действия с выражениями.
    /// </summary>
    public class EvaluationManager : BaseExpressionManager
    {
        /// <summary>
        /// Формирует выражение по системному.
        /// </summary>
        /// <param name="systemExpression">Системное выражение.</param>
        /// <param name="evalTree">Модель выражения.</param>
        /// <param name="evalArgument">Аргумент выражения.</param>
        /// <param name="resultType">Тип поля, хранящего выражение.</param>
        /// <returns></returns>
        public override IExpression ResolveExpression(string systemExpression, IEvalTree evalTree, IEvalArgument evalArgument = null, AttributeDataType resultType = null)
        {
            // A null system expression is replaced by an empty string, so EvalExpression never
            // receives null here; the other overload passes its text unchanged.
            var expression = new EvalExpression(systemExpression ?? string.Empty, evalTree, evalArgument, resultType);
            // Preparation runs on every expression before it is returned, so callers always get a
            // prepared instance.
            PrepareExpression(expression);
            return expression;
        }

        /// <summary>
        /// Формирует выражение по системному и отображаемому, а так же списку используемых аргументов.
        /// </summary>
        /// <param name="systemExpression">Системное выражение.</param>
        /// <param name="displayExpression">Отображаемое выражение.</param>
        /// <param name="evalModel">Модель выражения.</param>
        /// <param name="usedArguments">Список используемых аргументов.</param>
        /// <param name="evalArgument">Аргумент выражения.</param>
        /// <param name="resultType">Тип поля, хранящего выражение.</param>
        /// <returns></returns>
        protected override IExpression ResolveExpression(string systemExpression, string displayExpression, IEvalTree evalModel, List<IEvalArgument> usedArguments, IEvalArgument evalArgument, AttributeDataType resultType)
        {
            // Unlike the public overload, systemExpression is passed as is, including null.
            var expression = new EvalExpression(systemExpression, displayExpression, evalModel, usedArguments, evalArgument, resultType);
            PrepareExpression(expression);
            return expression;
        }

        /// <summary>
        /// Получает описание функции.
        /// </summary>
        /// <remarks>
        /// Если функция не зарегистрированна, возвращает <see cref="FunctionDescription.Empty"/>.
        /// </remarks>
        /// <param name="functionKey">Ключ функции.</param>
        /// <returns>Описание функции.</returns>
        public override FunctionDescription GetFunctionDescription(string functionKey)
        {
            // Unknown keys yield FunctionDescription.Empty rather than null, and the lookup is
            // case-sensitive. ExpressionSettings must be initialized first or this throws.
            return ExpressionSettings.GetFunctionDescription(functionKey);
        }

        /// <summary>
        /// Получает список функций доступных для указанной категории.
        /// </summary>
        /// <param name="category">Категория функции.</param>
        /// <returns>Список ключей функций.</returns>
        public override IEnumerable<string> GetFunctions(FunctionCategory category)
        {
            // Only descriptions not marked as operators match a FunctionCategory value.
            return ExpressionSettings.GetFunctionNames(category);
        }

        /// <summary>
        /// Получает список операторов указанной категории.
        /// </summary>
        /// <param name="category">Категория оператора.</param>
        /// <returns>Список ключей операторов.</returns>
        public override IEnumerable<string> GetOperators(OperatorCategory category)
        {
            // Operators share the function dictionary; only entries flagged IsOperator match an
            // OperatorCategory value.
            return ExpressionSettings.GetFunctionNames(category);
        }

        /// <summary>
        /// Получает список констант определённых в системе.
        /// </summary>
        /// <returns>Список ключей констант.</returns>
        public override IEnumerable<string> GetConstants()
        {
            // Constant keys carry the "#" prefix added on deserialization, e.g. "#Name" for an XML
            // name "Name". Constants is null until InitializeExpressionSettings has run.
            return ExpressionSettings.Constants.Keys;
        }

        /// <summary>
        /// Получает описание константы.
        /// </summary>
        /// <param name="key">Ключ константы.</param>
        /// <returns>Описание константы.</returns>
        public override ConstantDescription GetConstantDescription(string key)
        {
            // Missing keys return ConstantDescription.Empty instead of throwing.
            return ExpressionSettings.Constants.ContainsKey(key) ? ExpressionSettings.Constants[key] : ConstantDescription.Empty;
        }

        /// <summary>
        /// Инициализирует настройки построителя выражений.
        /// </summary>
        public override void InitializeExpressionSettings()
        {
            // Repeated calls are ignored once loading has succeeded.
            ExpressionSettings.Initialize();
        }

        /// <summary>
        /// Формирует системный ключ указанного аргумента.
        /// </summary>
        /// <param name="argument">Аргумент</param>
        /// <returns>Системный ключ аргумента.</returns>
        protected override string ResolveArgumentKey(IEvalArgument argument)
        {
            // Argument keys are wrapped in braces, so key "X" becomes "{X}" in the system
            // expression.
            return "{" + argument.Key + "}";
        }

        /// <summary>
        /// Проверяет существует ли функция с указанным идентификатором.
        /// </summary>
        /// <param name="functionKey">Ключ функции.</param>
        /// <returns>Истина, если существует.</returns>
        protected override bool ExistsFunction(string functionKey)
        {
            // This check ignores case, while GetFunctionDescription does not, so a key can exist
            // here yet resolve to Empty.
            return ExpressionSettings.ExistsFunction(functionKey);
        }
    }
}
