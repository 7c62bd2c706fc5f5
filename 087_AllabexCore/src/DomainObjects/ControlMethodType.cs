namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// How a control's server method is called: as one of the document's methods, or on a click of the
    /// control's button.
    /// </summary>
    public enum ControlMethodType
    {
        Methods,
        ClickButton
    }
}
