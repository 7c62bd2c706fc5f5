namespace Allabex.Core.Utils
{
    /// <summary>
    /// The button the user closed a <see cref="ChooseBox"/> with.
    /// </summary>
    public enum ChooseBoxDialogResult
    {
        None = 0,
        Ok = 1,
        OK = 1,
        Cancel = 2,
        Yes = 3,
        No = 4,
        Close = 5,
        Abort = 6,
        Retry = 7,
        Ignore = 8
    }
}
