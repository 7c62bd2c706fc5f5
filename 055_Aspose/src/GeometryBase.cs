/// <summary>
/// Abstract base type with no members besides an internal parameterless constructor.
/// </summary>
internal abstract class GeometryBase
{
    internal GeometryBase()
    {
    }
}
