namespace Allabex.Core.Utils
{
    /// <summary>
    /// Icon of a <see cref="ChooseBox"/>. Names that differ only in spelling stand for the same icon.
    /// </summary>
    public enum ChooseIcons
    {
        None = 0,
        Information = 1,
        Info = 1,
        Success = 1,
        Question = 2,
        Warning = 3,
        Exclamation = 3,
        IconExclamation = 3,
        ExclamationMark = 3,
        RoundWarning = 3,
        Error = 4,
        Stop = 4,
        Hand = 4,
        DialogError = 4,
        Asterisk = 1,
        Application = 5,
        WinLogo = 6
    }
}
