using Allabex.Core.Configuration.Update;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.AppUpdate
{
    /// <summary>
    /// An update of the application: the mode it runs in (by the user, on the server as a job, ...).
    /// </summary>
    public class SvodUpdaterIdentifier : IOutcomeIdentifier
    {
        public UpdateMode UpdateMode { get; set; }

        /// <summary>Folder the update is taken from (empty: none chosen).</summary>
        public string Directory { get; set; }
    }
}
