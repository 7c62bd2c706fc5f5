using Xunit;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.Tests;

public class StatRepFormIdentifierTests
{
    // The form is addressed by its own link, or by the parent document's link once a parent is set.
    [Fact]
    public void FormIsAddressedByTheParentsLinkOnceAParentIsSet()
    {
        var identifier = new StatRepFormIdentifier { Link = "12" };
        Assert.Equal("12", identifier.ToObjectAttributeDictionary(null)["ID"]);

        identifier.DocumentParentEditIdentifier = new DocumentEditIdentifier("DOC", "40");
        Assert.Equal("40", identifier.ToObjectAttributeDictionary(null)["ID"]);
    }
}
