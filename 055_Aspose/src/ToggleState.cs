/// <summary>
/// Two flags with plain getters and setters: isSelected starts false, isDefault starts true, and
/// the setters overwrite them without any checks.
/// </summary>
internal sealed class ToggleState {
    // Fields
    private bool isSelected;
    private bool isDefault = true;

    // Constructors
    public ToggleState() {
    }

    // Methods
    internal bool GetIsSelected() {
        return this.isSelected;
    }

    internal void SetIsSelected(bool value) {
        this.isSelected = value;
    }

    internal bool GetIsDefault() {
        return this.isDefault;
    }

    internal void SetIsDefault(bool value) {
        this.isDefault = value;
    }
}
