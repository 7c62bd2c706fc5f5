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
        LabelToTheRight,
        /// <summary>A label of a group of tools (the caption before a box).</summary>
        GroupLabel,
        /// <summary>A label tool of a menu.</summary>
        LabelTool,
        /// <summary>A toolbar (its items are its tools).</summary>
        Toolbar,
        /// <summary>A button of a toolbar.</summary>
        ToolbarItem,
        /// <summary>A menu item on a toolbar: a button, or a popup menu of the items below it.</summary>
        ToolbarMenuItem
    }
}
