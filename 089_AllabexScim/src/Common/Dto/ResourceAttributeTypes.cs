namespace Allabex.Scim.Common.Dto;

/// <summary>
/// SCIM data types of an attribute.
/// </summary>
public enum ResourceAttributeTypes
{
    String,
    Boolean,
    Integer,
    DateTime
}
