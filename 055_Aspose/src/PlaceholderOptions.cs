/// <summary>
/// Sealed class with only an empty constructor and no state.
/// </summary>
internal sealed class PlaceholderOptions {
    // Constructors
    public PlaceholderOptions() {
    }
}
