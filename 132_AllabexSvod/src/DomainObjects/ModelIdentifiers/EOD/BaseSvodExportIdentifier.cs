using System.Collections.Generic;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// What an export of the document exchange writes and where: the objects (<see cref="Links"/>),
    /// the folder (<see cref="DirectotyToSave"/>), packed into an archive or not, one file per object
    /// or one file, as a SQL script or not, and the kind of output.
    /// </summary>
    public class BaseSvodExportIdentifier : IOutcomeIdentifier
    {
        public string DirectotyToSave { get; set; }

        public bool PackToArchive { get; set; }

        public bool SaveToSomeFiles { get; set; }

        public bool SaveToSqlScript { get; set; }

        public List<int> Links { get; set; }

        public DataSourceTypeEOD DataSourceType { get; set; }
    }
}
