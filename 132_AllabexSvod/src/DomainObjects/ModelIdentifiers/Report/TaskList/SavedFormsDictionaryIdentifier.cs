using System.Collections.Generic;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList
{
    /// <summary>
    /// The saved forms a screen or a job over several saved forms works on (their signatures, their export,
    /// their archive): the saved forms (or the links and codes of the objects), the call they belong to and
    /// the parameters of the job.
    /// </summary>
    public class SavedFormsDictionaryIdentifier : IOutcomeIdentifier
    {
        /// <summary>The saved forms (a list of saved forms of any kind).</summary>
        public IReadOnlyList<ISavedFormInfo> SavedForms { get; set; }

        /// <summary>A single saved form by its link.</summary>
        public int SavedFormLink { get; set; }

        /// <summary>Links of the objects the screen works on.</summary>
        public List<int> ObjectLinks { get; set; }

        /// <summary>Codes of the objects the screen works on.</summary>
        public List<string> ObjectCodes { get; set; }

        /// <summary>The call the work belongs to (its files, its progress).</summary>
        public Guid Guid { get; set; }

        /// <summary>Parameters of the job.</summary>
        public Dictionary<string, object> AdditionalParams { get; set; }
    }
}
