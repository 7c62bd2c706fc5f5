using System.Text;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainModels.Utils;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// The check of a condition the client sends (Any/CheckConditionEx): Base64 text checked by the
/// logical analyzer against a model of the user's data source, which holds no document.
/// </summary>
public class AnyControllerTests
{
    private static AnyController Controller() => new(NullLoggerFactory.Instance,
        new TestUserSessionAccessor { UserSession = new UserSession { ClientId = "c1" } },
        new ModelProvider<DocumentModel>(() => new DocumentModel(new BaseModelDeps())), new LogicalAnalyzer());

    [Theory]
    [InlineData(null, 1)]
    [InlineData("5 > 0 and 'a'!='b'", 1)]
    [InlineData("{1.Status}='Проект'", -1)]
    public void ConditionIsChecked(string condition, int expected)
    {
        var encoded = condition == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(condition));

        Assert.Equal(expected, Controller().CheckConditionEx(new ConditionRequestDto { condition = encoded }).Value);
    }

    [Fact]
    public void ConditionNotInBase64Fails()
    {
        Assert.Throws<FormatException>(() => Controller().CheckConditionEx(new ConditionRequestDto { condition = "not base64!" }));
    }
}
