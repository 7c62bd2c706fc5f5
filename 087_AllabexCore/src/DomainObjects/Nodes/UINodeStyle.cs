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
        CheckAndView
    }
}
