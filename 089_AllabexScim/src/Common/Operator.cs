namespace Allabex.Scim.Common;

/// <summary>
/// Comparison of a SCIM filter: equal, not equal, contains, starts with, ends with.
/// </summary>
public enum Operator
{
    Eq,
    Ne,
    Co,
    Sw,
    Ew
}
