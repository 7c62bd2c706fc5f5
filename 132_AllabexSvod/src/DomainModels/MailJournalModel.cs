using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The model of the mail journal screen (a journal to read); it has nothing of its own to save.
    /// </summary>
    public class MailJournalModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
