namespace Allabex.Core.Utils
{
    /// <summary>
    /// Buttons of a <see cref="ChooseBox"/>. Names that differ only in spelling stand for the same
    /// buttons.
    /// </summary>
    public enum ChooseBoxButtons
    {
        OK = 0,
        Ok = 0,
        Okay = 0,
        LeftOK = 0,
        OKCancel = 1,
        OkCancel = 1,
        YesNo = 2,
        YesNoCancel = 3,
        Close = 4,
        RetryCancel = 5,
        AbortRetryIgnore = 6,
        YesAndCancel = 7
    }
}
