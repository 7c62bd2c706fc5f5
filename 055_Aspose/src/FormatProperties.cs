/// <summary>
/// Keeps formatting values in a PropertyStore keyed by the integer value of PropertyKey, with typed
/// getters and setters that cast to and from object. Each new instance links its store, through a
/// PropertyStoreLink, to a shared static instance holding the default values, and AttachTo links it
/// to another instance in the same way. Clone copies the element, then swaps in the result of the
/// store's imethod_4 in place of the shared store reference.
/// </summary>
internal sealed class FormatProperties : ElementBase {
    /// <summary>
    /// Built once by the static constructor; its own link has a null owner, because this field is
    /// still null while that instance is constructed.
    /// </summary>
    private static readonly FormatProperties defaults;

    private PropertyStore store = new PropertyStore();

    internal FormatProperties() {
        store.imethod_3(new PropertyStoreLink(defaults));
    }

    /// <summary>
    /// The new FormatProperties() here sees defaults still null, and only after assignment does the
    /// instance receive the nine starting values below.
    /// </summary>
    static FormatProperties() {
        defaults = new FormatProperties();
        defaults.SetValue(PropertyKey.IsEnabled, false);
        defaults.SetValue(PropertyKey.StartIndent, new IndentValue(-1));
        defaults.SetValue(PropertyKey.EndIndent, new IndentValue(-1));
        defaults.SetValue(PropertyKey.IsHidden, false);
        defaults.SetValue(PropertyKey.Alignment, DirectionOrder.Normal);
        defaults.SetValue(PropertyKey.StyleScheme, IndentKind.Standard);
        defaults.SetValue(PropertyKey.LineSpacing, BranchMode.One);
        defaults.SetValue(PropertyKey.Underline, AnchorMode.None);
        defaults.SetValue(PropertyKey.WidthMode, MeasureKind.Relative);
    }

    internal override void Accept(IVisitor3 visitor) {
        visitor.imethod_7(this);
    }

    internal override ElementKind2 Kind {
        get {
            return ElementKind2.FormatProperties;
        }
    }

    internal FormatProperties Clone() {
        FormatProperties result = (FormatProperties)MemberwiseClone();
        // MemberwiseClone leaves both objects holding one store reference, so it is replaced
        // before the copy is returned.
        result.store = (PropertyStore)store.imethod_4();
        if (imethod_1() != null) {
            result.imethod_2(method_0());
        }
        return result;
    }

    internal bool GetIsEnabled() {
        return (bool)GetValue(PropertyKey.IsEnabled);
    }

    internal void SetIsEnabled(bool value) {
        SetValue(PropertyKey.IsEnabled, value);
    }

    internal IndentValue GetStartIndent() {
        return (IndentValue)GetValue(PropertyKey.StartIndent);
    }

    internal void SetStartIndent(IndentValue value) {
        SetValue(PropertyKey.StartIndent, value);
    }

    internal IndentValue GetEndIndent() {
        return (IndentValue)GetValue(PropertyKey.EndIndent);
    }

    internal void SetEndIndent(IndentValue value) {
        SetValue(PropertyKey.EndIndent, value);
    }

    internal bool GetIsHidden() {
        return (bool)GetValue(PropertyKey.IsHidden);
    }

    internal void SetIsHidden(bool value) {
        SetValue(PropertyKey.IsHidden, value);
    }

    internal DirectionOrder GetAlignment() {
        return (DirectionOrder)GetValue(PropertyKey.Alignment);
    }

    internal void SetAlignment(DirectionOrder value) {
        SetValue(PropertyKey.Alignment, value);
    }

    internal IndentKind GetStyleScheme() {
        return (IndentKind)GetValue(PropertyKey.StyleScheme);
    }

    internal void SetStyleScheme(IndentKind value) {
        SetValue(PropertyKey.StyleScheme, value);
    }

    internal BranchMode GetLineSpacing() {
        return (BranchMode)GetValue(PropertyKey.LineSpacing);
    }

    internal void SetLineSpacing(BranchMode value) {
        SetValue(PropertyKey.LineSpacing, value);
    }

    internal AnchorMode GetUnderline() {
        return (AnchorMode)GetValue(PropertyKey.Underline);
    }

    internal void SetUnderline(AnchorMode value) {
        SetValue(PropertyKey.Underline, value);
    }

    internal MeasureKind GetWidthMode() {
        return (MeasureKind)GetValue(PropertyKey.WidthMode);
    }

    internal void SetWidthMode(MeasureKind value) {
        SetValue(PropertyKey.WidthMode, value);
    }

    /// <summary>
    /// Every typed getter goes through here and casts the stored object back, so a key's getter and
    /// setter must use the same type.
    /// </summary>
    internal object GetValue(PropertyKey key) {
        return store.imethod_0((int)key);
    }

    internal void SetValue(PropertyKey key, object value) {
        store.imethod_1((int)key, value);
    }

    /// <summary>
    /// Reads with the store's method_1, where GetValue uses imethod_0.
    /// </summary>
    internal object GetInheritedValue(PropertyKey key) {
        return store.method_1((int)key);
    }

    internal void AttachTo(FormatProperties parent) {
        store.imethod_3(new PropertyStoreLink(parent));
    }

    /// <summary>
    /// Adapter passed to a store through imethod_3, exposing the store of another FormatProperties.
    /// </summary>
    private sealed class PropertyStoreLink : IPropertyLink {
        private FormatProperties owner;

        public PropertyStoreLink(FormatProperties element) {
            owner = element;
        }

        public IPropertyStore Properties {
            get {
                // A null owner comes from the link made while the defaults instance itself is
                // built.
                if (owner == null) {
                    return null;
                }
                return owner.store;
            }
        }

        public IPropertyLink Clone() {
            PropertyStoreLink result = (PropertyStoreLink)MemberwiseClone();
            // The linked element is cloned through FormatProperties.Clone, not just its reference
            // copied.
            result.owner = owner.Clone();
            return result;
        }
    }
}
