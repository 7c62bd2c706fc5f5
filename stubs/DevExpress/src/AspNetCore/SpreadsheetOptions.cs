// Stands in for MKS.AspNetCore.SpreadsheetOptions (the renamed DevExpress ASP.NET Core spreadsheet
// options): holds the hibernation settings the editor host is configured with.
namespace MKS.AspNetCore;

public class SpreadsheetOptions
{
    /// <summary>
    /// Hibernation settings; null until <see cref="AddHibernation"/> is called.
    /// </summary>
    public HibernationOptions Hibernation { get; private set; }

    /// <summary>
    /// Turns hibernation of idle documents on, with the settings the action fills in.
    /// </summary>
    public SpreadsheetOptions AddHibernation(Action<HibernationOptions> configure)
    {
        Hibernation = new HibernationOptions();
        configure(Hibernation);
        return this;
    }
}
