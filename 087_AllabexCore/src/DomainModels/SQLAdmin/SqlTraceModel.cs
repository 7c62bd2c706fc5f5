using System.Threading.Tasks;
using Allabex.Core.Data.SqlTrace;
using Allabex.Core.DomainModels.Abstract;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels.SQLAdmin
{
    /// <summary>
    /// A trace of the SQL commands of one client on the model's database (the identifier says
    /// whose): while it runs, the connections that take its <see cref="SniffMode"/> are traced.
    /// </summary>
    public class SqlTraceModel : BaseModel
    {
        public SqlTraceModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        public SqlTraceIdentifier TraceIdentifier => Identifier as SqlTraceIdentifier;

        /// <summary>
        /// What the trace records; connections of the traced client carry this object.
        /// </summary>
        public SniffMode SniffMode { get; private set; }

        public bool IsStarted => SniffMode != null;

        public Task StartTraceAsync()
        {
            SniffMode ??= new SniffMode();
            return Task.CompletedTask;
        }

        public Task StopTraceAsync()
        {
            SniffMode = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Records the results of the commands too (or stops recording them).
        /// </summary>
        public Task ChangeResultsModeAsync(bool withResults)
        {
            if (SniffMode != null)
                SniffMode.WithResults = withResults;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Records the platform's own (hidden) commands too (or stops recording them).
        /// </summary>
        public Task ChangeHiddenModeAsync(bool showHidden)
        {
            if (SniffMode != null)
                SniffMode.ShowHidden = showHidden;
            return Task.CompletedTask;
        }
    }
}
