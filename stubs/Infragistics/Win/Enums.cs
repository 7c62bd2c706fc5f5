// Stands in for the enumerations of Infragistics.Win (Infragistics WinForms, commercial, not available here):
// the values the designer files and the code set.
namespace Infragistics.Win
{
    /// <summary>A boolean setting that may also be left to its default.</summary>
    public enum DefaultableBoolean { Default, True, False }

    public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Inset, Raised, InsetSoft, RaisedSoft, Etched, Rounded1, Rounded4, TwoColor, WindowsVista }

    public enum GradientStyle { Default, None, Vertical, Horizontal, BackwardDiagonal, ForwardDiagonal, Elliptical, Rectangular, Circular, VerticalBump, HorizontalBump, GlassTop20, GlassTop37, GlassTop50 }

    public enum GradientAlignment { Default, Element, Client, Container, Form }

    public enum TextTrimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

    public enum HeaderStyle { Default, Standard, WindowsXPCommand, XPThemed, WindowsVista }

    public enum UIElementButtonStyle { Default, Button, Button3D, Flat, FlatBorderless, Borderless, Office2003, Office2007RibbonButton, Office2010Button, VisualStudio2005Button, WindowsVista, WindowsVistaButton, WindowsXPCommandButton, PopupBorderless, ScenicRibbonButton }

    public enum ButtonDisplayStyle { Always, Never, OnMouseEnter, OnMouseEnterOrFocus, OnFocus }

    public enum DropDownStyle { Default, DropDown, DropDownList }

    public enum EmbeddableElementDisplayStyle { Default, Standard, Office2000, Office2003, Office2007, OfficeXP, WindowsVista, VisualStudio2005, FlatBorderless }

    public enum AutoCompleteMode { Default, None, Append, Suggest, SuggestAppend }

    public enum AlphaBlendMode { Default, Disabled, Optimized, Standard, InDesigner }

    public enum HAlign { Default, Left, Center, Right }

    public enum VAlign { Default, Top, Middle, Bottom }

}
