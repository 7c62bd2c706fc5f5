using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the transfer of the files kept in the database to the file storage: the list of the files to move (its records, kept in the local database).
    /// </summary>
    public class SvodDBFilesTransferModel : BaseDictionaryModel
    {
        public SvodDBFilesTransferModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
