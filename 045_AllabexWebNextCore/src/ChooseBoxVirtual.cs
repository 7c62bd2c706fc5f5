using Allabex.Core.Utils;
using Serilog;

namespace Allabex.WebNext.Core;

/// <summary>
/// The question dialog of the web host: a server has no one to show a dialog to, so the message
/// goes to the log and the default button is taken.
/// </summary>
public class ChooseBoxVirtual : IChooseBox
{
    public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
    {
        var index = System.Array.IndexOf(arrayButtons, defaultButton);
        Log.Information("{Caption}: {Text} [{Button}]", caption, text, defaultButton);
        return index < 0 ? index : index + 1;
    }

    public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
    {
        Log.Information("{Caption}: {Text} [{Button}]", caption, text, buttons?.Split(';')[defaultButton - 1]);
        return defaultButton;
    }
}
