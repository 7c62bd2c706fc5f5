using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Evaluation.Model;
using Allabex.DWH2.Dynamic.Core.Schema.Attributes;
using Allabex.DWH2.Dynamic.Core.Schema.Model.Client;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;
using Allabex.DWH2.Dynamic.Core.Utils;
using Allabex.DWH2.Evaluation;
using Allabex.DWH2.Evaluation.EvalExpressions;
using Allabex.DWH2.Evaluation.Models;
using Xunit;

public class EvaluationTests
{
    private static readonly ClientSchema Schema = new ClientSchema("dyn_data");
    private static readonly EvalArgument Price = new EvalArgument(new AttributeItem { Id = 1, FieldName = "price", AttributeType = IntDataType.Instance, Owner = Schema }, "Цена");
    private static readonly SchemaModel Model = new SchemaModel(Schema, new[] { Price });

    // the server form of an expression, as the model stores it
    private static string Server(string text) => XmlSerializator<ServerExpressionValue>.Serialize(new ServerExpressionValue(text, ""));

    private static object Calculate(string serverText, object price)
    {
        var expression = new EvaluationManager().ResolveExpression(serverText, Model);
        expression.Calculate(new Dictionary<IEvalArgument, IEvalArgumentValue> { { Price, new EvalArgumentValue(price) } }, out var error, out var value);
        Assert.Null(error);
        return value;
    }

    [Fact]
    public void EvaluatesExpressionOnArgumentValues()
    {
        Assert.Equal("big", Calculate(Server("CASE WHEN Round({@1} * 2 + 1, 0) > 10 THEN 'big' ELSE 'small' END"), 7));
        Assert.Equal(15.0, Calculate("<string>Sum([@1])</string>", new List<double> { 4, 5, 6 }));
        // an aggregate over an expression takes the list element by element (the condition's too)
        Assert.Equal(11.0, Calculate("<string>Summaif([@1] > 4, [@1])</string>", new List<double> { 4, 5, 6 }));
        // a delimiter left out trims the spaces (the lookup fills the optional parameter)
        Assert.Equal("a", Calculate(Server("Trim('  a  ')"), 7));
        // Left of more characters than the text has gives the whole text (it failed)
        Assert.Equal("abc", Calculate(Server("Left('abc', 10)"), 7));
        // so do Left and Right of a date, and Right of an empty date is empty (they failed)
        Assert.Equal("01.02.2024", Calculate(Server("Left(Date('01.02.2024'), 12)"), 7));
        Assert.Equal("", Calculate(Server("Right(Date(''), 2)"), 7));
    }

    // Last and Count over an expression take the list element by element (they failed), and a
    // whole-number result inside an aggregate (Len, Day) is a number of its list (it failed);
    // so is a CASE's argument, condition and result (the aggregate did not mark them: it failed)
    [Theory]
    [InlineData("<string>Last([@1] * 10)</string>", 60.0)]
    [InlineData("<string>Count([@1] * 2)</string>", 3)]
    [InlineData("<string>Sum(Len(Str([@1])))</string>", 3.0)]
    [InlineData("<string>Sum(CASE WHEN [@1] > 4 THEN [@1] ELSE 0 END)</string>", 11.0)]
    public void AggregatesReadTheirListElementByElement(string text, object expected)
    {
        Assert.Equal(expected, Calculate(text, new List<double> { 4, 5, 6 }));
    }

    [Fact]
    public void TranslatesExpressionToSql()
    {
        var expression = new EvaluationManager().ResolveExpression(Server("{@1} > 3 AND 'a' = 'a'"), Model);
        Assert.Equal("{Цена} > 3 AND 'a' = 'a'", ((BaseExpression)expression).UserExpression);
        // a server expression: what cannot be computed on the client is rendered as SQL
        ((BaseExpression)expression).IsServerExpression = true;
        expression.Compile(out var error);
        Assert.Null(error);
        var sql = expression.Translate(ExpressionSyntax.MsSql, new Columns(), ExpressionMode.Calculation);
        Assert.Equal("(( ISNULL(price, 0)  > 3) AND  1 )", sql);
        // a one-item IN list is a list in SQL too (it came out "price IN 7")
        expression = new EvaluationManager().ResolveExpression(Server("{@1} IN (7)"), Model);
        ((BaseExpression)expression).IsServerExpression = true;
        expression.Compile(out error);
        Assert.Equal("( ISNULL(price, 0)  IN  (7) )", expression.Translate(ExpressionSyntax.MsSql, new Columns(), ExpressionMode.Calculation));
    }

    [Theory]
    [InlineData("1 +")]          // parse error, reported by Compile
    [InlineData("'a' * 2")]      // operand type error
    [InlineData("{@9} + 1")]     // unknown argument
    [InlineData("1.2.3 + 1")]    // a number with two points (it was read as no value)
    public void CompileReportsErrors(string text)
    {
        new EvaluationManager().ResolveExpression(Server(text), Model).Compile(out var error);
        Assert.NotNull(error);
    }

    [Fact]
    public void CataloguesListFunctionsAndConstants()
    {
        var manager = new EvaluationManager();
        manager.InitializeExpressionSettings();
        Assert.Contains("Sum", manager.GetFunctions(FunctionCategory.Aggregate));
        Assert.Contains("LIKE", manager.GetOperators(OperatorCategory.Comparison));
        Assert.Contains("#Расчетная_дата", manager.GetConstants());
        Assert.Same(FunctionDescription.Empty, manager.GetFunctionDescription("NoSuch"));
    }

    // a user constant is read from the host's answer to dbo.get_user_data, by the column of its key
    [Fact]
    public void UserConstantIsAnsweredByTheHostsQuery()
    {
        var manager = new EvaluationManager();
        string query = null;
        manager.QueryExecuting += (_, args) =>
        {
            query = args.Query;
            args.Table = new System.Data.DataTable();
            args.Table.Columns.Add("uid");
            args.Table.Columns.Add("fio");
            args.Table.Rows.Add("7", "Иванов И.И.");
        };
        var expression = manager.ResolveExpression(Server("#Пользователь.ФИО"), Model);
        expression.Calculate(new Dictionary<IEvalArgument, IEvalArgumentValue>(), out var error, out var value);
        Assert.Null(error);
        Assert.Equal("Иванов И.И.", value);
        Assert.Equal("EXEC dbo.get_user_data", query);
        // the user id constant is a number
        manager.ResolveExpression(Server("#Пользователь.ID + 1"), Model).Calculate(new Dictionary<IEvalArgument, IEvalArgumentValue>(), out error, out value);
        Assert.Equal(8.0, value);
    }

    // a number group is taken only when it has no attribute besides those passed (a NULL in the
    // NOT IN list made that filter never true, so a group with more attributes was reused)
    [Fact]
    public void NumberLeavesOutGroupsWithOtherAttributes()
    {
        var manager = new EvaluationManager();
        string query = null;
        manager.QueryExecuting += (_, args) => query = args.Query;
        manager.ResolveExpression(Server("Number({@1})"), Model).Calculate(new Dictionary<IEvalArgument, IEvalArgumentValue> { { Price, new EvalArgumentValue(7) } }, out var error, out _);
        Assert.Null(error);
        Assert.Contains("AND id_attr not in (1))", query);
    }

    private sealed class Columns : ISimpleValueProvider
    {
        public object GetValue(string key) => key == Price.Key ? Price.AttributeItem.FieldName : null;
    }
}
