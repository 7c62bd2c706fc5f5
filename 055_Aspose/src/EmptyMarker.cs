/// <summary>
/// Stateless sealed class with no fields and only an empty constructor.
/// </summary>
internal sealed class EmptyMarker {
    // Constructors
    public EmptyMarker() {
    }
}
