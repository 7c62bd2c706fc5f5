using Allabex.Core.Data;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The export of the consolidated reports to the outside systems (AM, BARS, BI, DEPR, GKU,
    /// KGH, KSP, MMTS, OSM, UBP, the financial management queue, the 86N register) and the
    /// preparation of their PDF files, in the mode of its identifier. Which reports each mode
    /// takes, the formats of the files and the protocols of the receiving systems are shown in no
    /// file, so the build and the export refuse.
    /// </summary>
    public class MskExportModel : ISvodStaticModel
    {
        private const string NotKnown = "Формат выгрузки и протокол принимающей системы неизвестны: экспорт не поддерживается";

        public DataSource DataSource { get; private set; }

        public MskExportIdentifier OutcomeIdentifier { get; private set; }

        /// <summary>The key the model is kept under while a job works with it.</summary>
        public ModelKey Key => new ModelKey(GetType(), DataSource, null, OutcomeIdentifier);

        /// <summary>The reports chosen in a list to export (null: those the mode takes).</summary>
        public List<ISavedFormInfo> SavedForms { get; set; }

        public void Initialize(DataSource dataSource, IOutcomeIdentifier identifier)
        {
            DataSource = dataSource;
            OutcomeIdentifier = (MskExportIdentifier)identifier;
        }

        /// <summary>Gathers what the export sends.</summary>
        public Task BuildAsync(object buildParameters = null, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The same, for callers that name the token ct and wait for a result (true: gathered).</summary>
        public async Task<bool> BuildAsync(CancellationToken ct)
        {
            await BuildAsync(null, ct);
            return true;
        }

        /// <summary>Takes the export of <paramref name="identifier"/> instead.</summary>
        public Task ReloadAsync(MskExportIdentifier identifier, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            OutcomeIdentifier = identifier;
            return BuildAsync(null, cancellationToken);
        }

        /// <summary>Exports what was gathered; the protocol of the export.</summary>
        public Task<string> ExportAsync(bool showProtocol, object progress = null, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>
        /// Sends the 86n files <paramref name="files"/> (by saved form link) with their signatures <paramref name="signs"/>
        /// to the Moscow portal; gives the protocol.
        /// </summary>
        public Task<string> ExportTo86NAsync(IDictionary<int, string> files, IDictionary<int, List<string>> signs, CancellationToken ct = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The status of the sending of the 86n files of <see cref="SavedForms"/> on the Moscow portal (a protocol).</summary>
        public Task<string> GetStatus86NAsync(CancellationToken ct = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        /// <summary>The same, for callers that name the token ct.</summary>
        public Task<string> ExportAsync(bool showProtocol, CancellationToken ct)
        {
            return ExportAsync(showProtocol, null, ct);
        }
    }
}
