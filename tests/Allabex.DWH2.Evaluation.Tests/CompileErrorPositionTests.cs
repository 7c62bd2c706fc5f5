using Allabex.DWH2.Dynamic.Core.Evaluation.Model;
using Allabex.DWH2.Dynamic.Core.Schema.Model.Client;
using Allabex.DWH2.Evaluation.EvalExpressions;
using Xunit;

public class CompileErrorPositionTests
{
    // an expression cut short is reported at its end, after the last character (it was one character early)
    [Fact]
    public void ErrorAtTheEndIsReportedAfterTheLastCharacter()
    {
        var model = new SchemaModel(new ClientSchema("dyn_data"), new Allabex.DWH2.Dynamic.Core.Evaluation.Args.EvalArgument[0]);
        new EvaluationManager().ResolveExpression("<string>1 +</string>", model).Compile(out var error);
        Assert.EndsWith("Строка: 1. Позиция: 3.", error.Message);
    }
}
