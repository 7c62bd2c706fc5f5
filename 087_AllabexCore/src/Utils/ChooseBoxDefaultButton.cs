namespace Allabex.Core.Utils
{
    /// <summary>
    /// Which button of a <see cref="ChooseBox"/> is the default one (pressed by Enter).
    /// </summary>
    public enum ChooseBoxDefaultButton
    {
        Button1 = 0,
        Button = 0,
        First = 0,
        Button2 = 1,
        Second = 1,
        SecondButton = 1,
        Button3 = 2,
        Third = 2
    }
}
