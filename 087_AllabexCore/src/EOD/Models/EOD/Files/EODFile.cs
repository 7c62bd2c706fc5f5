namespace Allabex.Core.EOD.Models.EOD.Files
{
    /// <summary>
    /// A file format of the electronic document exchange; the formats are registered with
    /// <see cref="EodFileRegistrator"/>.
    /// </summary>
    public abstract class EODFile
    {
    }
}
