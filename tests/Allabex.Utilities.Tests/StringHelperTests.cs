/*
 * Checks the string helpers by their results: round trips through code page 1251 and Base64,
 * keyboard-layout transliteration, INSERT text built from mixed values, boolean parsing and
 * wildcard position search.
 */
using System.Text;
using Allabex.Utilities;
using Xunit;

public class StringHelperTests
{
    [Fact]
    public void Encoding_helpers_round_trip_1251_and_base64()
    {
        // Code page 1251 cannot be fetched with Encoding.GetEncoding on .NET until the code-pages
        // provider is registered.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); // as the hosts do at start
        Assert.Equal("Привет", "Привет".ConvertTo1251String().ConvertFrom1251String());
        Assert.Equal("Ёж", StringHelper.ConvertFrom1251(Encoding.GetEncoding(1251).GetBytes("Ёж")));
        Assert.Equal("Ёж", "Ёж".ConvertToBase64String().ConvertFromBase64String());
        Assert.Equal("привет", "ghbdtn".Lat2Rus());
    }

    [Fact]
    public void AppendSqlInsert_writes_literals()
    {
        // The values map as follows: null and DBNull give null, true gives '1', text is quoted
        // with its single quote doubled, numbers stay bare, and the DateTime becomes yyyy-MM-dd
        // HH:mm:ss. The line ends with Environment.NewLine.
        var sb = new StringBuilder().AppendSqlInsert("t", null, DBNull.Value, true, 'x', "O'Neil", 5, new DateTime(2024, 1, 2, 3, 4, 5));
        Assert.Equal("INSERT INTO t VALUES (null, null, '1', 'x', 'O''Neil', 5, '2024-01-02 03:04:05')" + Environment.NewLine, sb.ToString());
    }

    /// <summary>
    /// Words are read ignoring case, so "False" gives false even with default true. "+1" reads as
    /// true, and unreadable text such as "maybe" returns the given default.
    /// </summary>
    [Theory]
    [InlineData("yes", false, true)]
    [InlineData("False", true, false)]
    [InlineData("+1", false, true)]
    [InlineData("7", true, true)]
    [InlineData("maybe", false, false)]
    public void ParseBoolean_reads_words_and_numbers(string text, bool defaultValue, bool expected)
        => Assert.Equal(expected, text.ParseBoolean(defaultValue));

    /// <summary>
    /// Positions are one-based and 0 means not found. "b*d" is found at the b, which is 2. "[*]"
    /// matches a literal star. With the flag false, "B" does not match "b".
    /// </summary>
    [Theory]
    [InlineData("b*d", "abcde", 2)]
    [InlineData("c?e", "abcde", 3)]
    [InlineData("[*]", "a*b", 2)]
    [InlineData("a[*]*", "abc", 0)]
    [InlineData("B", "abc", 0)]
    public void StrPos_handles_wildcards(string pattern, string text, int expected)
        => Assert.Equal(expected, StrPosUtils.StrPos(new object[] { pattern, text }, false));
}
