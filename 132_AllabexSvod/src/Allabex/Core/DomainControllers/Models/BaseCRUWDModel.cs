using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainControllers.Models
{
    /// <summary>
    /// A model of the older presenters that creates, reads, updates, writes and deletes its outcomes; the
    /// presenter saves an outcome through it in the foreground (the view's "SAVE_FOREGROUND" command).
    /// </summary>
    public abstract class BaseCRUWDModel : IBaseModel
    {
        public DataSource DataSource { get; set; }

        public IOutcome Outcome { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>
        /// Saves the outcome of <paramref name="outcomeInfo"/>; the answer tells how it went.
        /// </summary>
        public abstract ISaveResult SaveOutcome(IOutcomeInfo outcomeInfo);

        /// <summary>None: the model keeps no outcomes by their identifier.</summary>
        public IOutcomeInfo this[IOutcomeIdentifier outcomeIdentifier]
        {
            get { return null; }
        }
    }
}
