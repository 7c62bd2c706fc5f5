/// <summary>
/// Resolves the interface as the parent of the element returned by GetElement.
/// </summary>
internal sealed class InterfaceResolver : InterfaceResolverBase {
    internal InterfaceResolver(IHtmlElement element, ResolutionMode mode) : base(element, mode) {
    }
    protected override IHtmlElement ResolveInterface() {
        return GetElement().GetParent();
    }
}
