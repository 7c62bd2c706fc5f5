using Xunit;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.Tests;

public class IdentifierEqualityTests
{
    // Two driver settings identifiers with the same grid settings match.
    [Fact]
    public void DriverSettingsMatchAnIdenticalOne()
    {
        DriverSettingsIdentifier Make() => new("DRIVERS", "5") { FieldsChild = "a", FieldsParent = "b", ActiveRowIndex = 2, TableName = "T" };

        Assert.True(Make().Equals(Make()));
    }

    // Document links are compared by their items, not by the list object.
    [Fact]
    public void DocumentFormingMatchesSeparatelyBuiltLinks()
    {
        DocumentFormingIdentifier Make() => new() { ObjectCode = "SMETA", Link = "1", LinkDoc = 3, DocLinks = new() { "10", "11" } };

        Assert.True(Make().Equals(Make()));
    }
}
