using System.Xml;

namespace Allabex.Svod.Utils.Reports
{
    /// <summary>
    /// The document of commands the report list builds for the spreadsheet client (<see cref="Context"/>), over the
    /// connection to the data base of the reports (null: the data are given as a file, <see cref="SetByteArray"/>).
    /// </summary>
    public class XmlBuilderContext
    {
        public XmlBuilderContext()
        {
        }

        /// <summary>The document of the commands for the reports of the data base <paramref name="connectionSettings"/>.</summary>
        public XmlBuilderContext(Allabex.DbClient.ConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
        }

        /// <summary>The connection to the data base of the reports (null: none).</summary>
        public Allabex.DbClient.ConnectionSettings ConnectionSettings { get; }

        /// <summary>The document of the commands for the spreadsheet client.</summary>
        public XmlDocument Context { get; } = new XmlDocument();

        /// <summary>
        /// Gives the data of the report as the file <paramref name="data"/> (a zip archive). How a file is put into the client's
        /// document is shown in no part, so this refuses.
        /// </summary>
        public void SetByteArray(byte[] data, bool value)
        {
            throw new System.NotSupportedException("How the data file of a report is put into the spreadsheet client's commands is shown in no part.");
        }
    }
}
