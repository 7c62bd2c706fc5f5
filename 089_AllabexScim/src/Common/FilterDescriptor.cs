namespace Allabex.Scim.Common;

/// <summary>
/// One SCIM filter condition: attribute, comparison and value, e.g. userName eq "ivanov".
/// </summary>
public class FilterDescriptor
{
    public FilterDescriptor(string value, AttributeType attribute, Operator @operator)
    {
        Value = value;
        Attribute = attribute;
        Operator = @operator;
    }

    public string Value { get; }

    public AttributeType Attribute { get; }

    public Operator Operator { get; }
}
