using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Evaluation.Model;
using Allabex.DWH2.Dynamic.Core.Schema.Attributes;
using Allabex.DWH2.Dynamic.Core.Schema.Model.Client;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;
using Allabex.DWH2.Evaluation.EvalExpressions;
using Allabex.DWH2.Evaluation.Models;
using Xunit;

public class ProbeMiscDwh2Tests
{
    // IN is false for a value outside the list (it failed with an error, so NOT IN failed too)
    [Theory]
    [InlineData("<string>@1 IN (1, 7)</string>", true)]
    [InlineData("<string>@1 IN (1, 2)</string>", false)]
    [InlineData("<string>NOT (@1 IN (1, 2))</string>", true)]
    public void InOperatorTellsWhetherTheValueIsInTheList(string expression, bool expected)
    {
        var price = new EvalArgument(new AttributeItem { Id = 1, FieldName = "price", AttributeType = IntDataType.Instance, Owner = new ClientSchema("dyn_data") }, "Цена");
        var model = new SchemaModel(price.AttributeItem.Owner, new[] { price });

        new EvaluationManager().ResolveExpression(expression, model)
            .Calculate(new Dictionary<IEvalArgument, IEvalArgumentValue> { { price, new EvalArgumentValue(7) } }, out var error, out var value);

        Assert.Null(error);
        Assert.Equal(expected, value);
    }
}
