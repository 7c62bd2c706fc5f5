/*
 * Checks the character reader's token methods and TaskCallParser. The parser turns
 * Name(args)@Assembly into a type name, an argument dictionary and an optional assembly name, and
 * reports bad syntax as a plain Exception.
 */
using Allabex.Utilities;
using Xunit;

public class ParsingTests
{
    [Fact]
    public void Tokenizer_reads_names_quoted_strings_and_integers()
    {
        using var reader = new StringSequenceReader(" Ns . Task 'a\\tb' \"q\" 42");
        reader.SkipBlanks(false);
        // Blanks around the dot are skipped, so " Ns . Task" reads as Ns.Task.
        Assert.Equal("Ns.Task", reader.ReadTaskName(true));
        Assert.Equal("a\tb", reader.ReadSmartQuotedString(false));
        Assert.Equal("q", reader.ReadQuotedString(false));
        reader.SkipBlanks(false);
        Assert.True(reader.ReadInteger(true, out int number));
        // After 42 the position is 24, the full length of the text, so the next Read gives -1.
        Assert.Equal((42, 24), (number, reader.Position));
        Assert.Equal(-1, reader.Read(true));
        Assert.StartsWith("Неожиданный конец строки.", Assert.Throws<Exception>(() => reader.PeekEofNotAllowed()).Message);
    }

    [Fact]
    public void TaskCallParser_parses_named_typed_arguments_and_assembly()
    {
        TaskCallAttributes call = TaskCallParser.Parse("Ns.Task(a=5, b='x, y', c=text)@ My.Asm ", true, true);
        Assert.Equal("Ns.Task", call.TypeName);
        Assert.Equal("My.Asm", call.AssemblyName);
        // Argument names come back in upper case and 5 is typed as an integer. The quotes keep the
        // comma inside 'x, y' as part of the value.
        Assert.Equal(5, call.Arguments["A"]);
        Assert.Equal("x, y", call.Arguments["B"]);
        Assert.Equal("text", call.Arguments["C"]);

        TaskCallAttributes positional = TaskCallParser.Parse("T(1,2)", false);
        // Unnamed arguments are keyed param1, param2 in order.
        Assert.Equal(new[] { "param1", "param2" }, positional.Arguments.Keys);
        Assert.Null(positional.AssemblyName);
    }

    [Theory]
    [InlineData("T(=1)", "Ожидается имя аргумента")]
    [InlineData("T(a 1)", "Ожидается символ \"=\"")]
    [InlineData("T(a='1' x)", "Ожидается запятая")]
    [InlineData("T(a=1) x", "Ожидается символ \"@\"")]
    [InlineData("T#", "Ожидаются только символы \"(\" или \"@\"")]
    [InlineData("T(a=1", "Неожиданный конец строки")]
    public void TaskCallParser_reports_syntax_errors(string call, string message)
        => Assert.Contains(message, Assert.Throws<Exception>(() => TaskCallParser.Parse(call)).Message);
}
