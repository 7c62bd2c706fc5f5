/// <summary>
/// Owns one ShapeCollectionIndex, created with each instance and never exposed.
/// </summary>
internal sealed class SettingsHolder {
    private readonly ShapeCollectionIndex shapeIndex = new ShapeCollectionIndex();

    public SettingsHolder() {
    }
}
