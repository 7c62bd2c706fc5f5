namespace Allabex.Scim.Common;

/// <summary>
/// Attribute a SCIM filter compares.
/// </summary>
public enum AttributeType
{
    Id,
    UserName,
    DisplayName
}
