namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// What happened to a control of a document form (the event a dictionary call or a check answers).
    /// </summary>
    public enum ControlState
    {
        None,
        NONE = None,
        Idle,
        Auto,
        Human,
        Click,
        BUTTON,
        DicButtonOnClick,
        Keydown,
        KeyEnter,
        KeyDownEnter,
        Modify,
        AfterTextChanged,
        NotChanged,
        Toggle,
        Search,
        Empty,
        Invalid,
        Information,
        LoseFocus,
        LOST_FOCUS = LoseFocus,
        RowEdit,
        Create,
        Readonly
    }
}
