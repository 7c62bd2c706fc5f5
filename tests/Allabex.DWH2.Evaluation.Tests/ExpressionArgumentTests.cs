/*
 * Checks how the expression engine evaluates and translates attribute arguments. Each test builds
 * its own SchemaModel over a ClientSchema and its EvalArgument list, then resolves an expression
 * through a new EvaluationManager. It then either calls Calculate with a dictionary of argument
 * values, or marks the expression as a server expression, compiles it and translates it to MsSql
 * SQL through a column provider.
 */
using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Evaluation.Model;
using Allabex.DWH2.Dynamic.Core.Schema.Attributes;
using Allabex.DWH2.Dynamic.Core.Schema.Model.Client;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;
using Allabex.DWH2.Dynamic.Core.Utils;
using Allabex.DWH2.Evaluation.EvalExpressions;
using Allabex.DWH2.Evaluation.Models;
using Xunit;

public class ExpressionArgumentTests
{
    // IN is false for a value outside the list (it failed with an error, so NOT IN failed too); one item is a list too
    [Theory]
    [InlineData("<string>@1 IN (1, 7)</string>", true)]
    [InlineData("<string>@1 IN (1, 2)</string>", false)]
    [InlineData("<string>@1 IN (7)</string>", true)]
    [InlineData("<string>NOT (@1 IN (1, 2))</string>", true)]
    public void InOperatorTellsWhetherTheValueIsInTheList(string expression, bool expected)
    {
        // The argument's Id of 1 is what @1 in the expressions refers to. The value 7 passed below
        // decides each case: 7 is in (1, 7) but not in (1, 2), so the NOT of the second list is
        // true.
        var price = new EvalArgument(new AttributeItem { Id = 1, FieldName = "price", AttributeType = IntDataType.Instance, Owner = new ClientSchema("dyn_data") }, "Цена");
        var model = new SchemaModel(price.AttributeItem.Owner, new[] { price });

        new EvaluationManager().ResolveExpression(expression, model)
            .Calculate(new Dictionary<IEvalArgument, IEvalArgumentValue> { { price, new EvalArgumentValue(7) } }, out var error, out var value);

        Assert.Null(error);
        Assert.Equal(expected, value);
    }

    // the calculation date and the blocked status are the values the host passes for their system arguments
    [Fact]
    public void SystemConstantsTakeTheHostsValues()
    {
        // System arguments have no attribute, so the model below has none. Their values reach the
        // expressions only through this dictionary passed to Calculate.
        var values = new Dictionary<IEvalArgument, IEvalArgumentValue>
        {
            { new SystemEvalArgument("BP_DATE", DateDataType.Instance), new EvalArgumentValue(new DateTime(2024, 3, 1)) },
            { new SystemEvalArgument("ISBLOCKEDSTATUS", BoolDataType.Instance), new EvalArgumentValue(1) },
        };
        var model = new SchemaModel(new ClientSchema("dyn_data"), new EvalArgument[0]);
        new EvaluationManager().ResolveExpression("<string>Date_Diff('15.03.2024', #Расчетная_дата)</string>", model).Calculate(values, out var error, out var days);
        new EvaluationManager().ResolveExpression("<string>IsBlockedStatus()</string>", model).Calculate(values, out error, out var blocked);
        // 14 is the count of days between the literal date and the calculation date passed above.
        Assert.Equal(14, days);
        Assert.Equal(true, blocked);
    }

    // a date attribute's column is a yyyymmdd number: an empty one is 1754-01-01 (it was '', so Day failed)
    [Fact]
    public void DateAttributeIsAYyyymmddNumberInSql()
    {
        var date = new EvalArgument(new AttributeItem { Id = 3, FieldName = "dt", AttributeType = DateDataType.Instance, Owner = new ClientSchema("dyn_data") }, "Дата");
        var expression = new EvaluationManager().ResolveExpression("<string>Day(@3)</string>", new SchemaModel(date.AttributeItem.Owner, new[] { date }));
        ((BaseExpression)expression).IsServerExpression = true;
        // Compile runs before Translate, as in the other translation tests. Its error is
        // discarded, so only the SQL string is checked.
        expression.Compile(out _);
        Assert.Equal(" DAY(CONVERT(datetime,convert(varchar(8), ISNULL(dt, 17540101) ))) ", expression.Translate(ExpressionSyntax.MsSql, new Column(), ExpressionMode.Calculation));
    }

    /// <summary>
    /// Answers every key with the dt column, so the single date argument translates to that column
    /// whatever key is asked for.
    /// </summary>
    private sealed class Column : ISimpleValueProvider
    {
        public object GetValue(string key) => "dt";
    }
}
