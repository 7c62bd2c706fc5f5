namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// How a navigation item is shown: tree leaf, menu or toolbar button, popup menu, label ...
    /// </summary>
    public enum UINodeStyle
    {
        Default,
        Leaf,
        Button,
        StateButton,
        Label,
        PopupMenu,
        PopupMenuEndGroup,
        Separator,
        CheckBox,
        Tree,
        TextBox,
        ComboBox,
        Check,
        CheckAndView,
        SimpleButton,
        /// <summary>A button that ends its group.</summary>
        SimpleButtonEndGroup,
        DropDownButton,
        VerticalSeparator,
        SeparatorWithCaption,
        ToggleButton,
        /// <summary>A toggle button with a drop-down tree.</summary>
        ToggleButtonTreeDropDown,
        /// <summary>A button of a group of which one is pressed.</summary>
        ButtonGroup,
        /// <summary>A label put at the right end of the toolbar.</summary>
        LabelToTheRight
    }
}
