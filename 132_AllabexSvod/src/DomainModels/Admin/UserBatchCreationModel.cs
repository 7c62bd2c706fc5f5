using System;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the batch creation of users: the list of the users to create (the records of
    /// its entity), added by hand, from the domain's accounts or from an Excel form.
    /// </summary>
    public class UserBatchCreationModel : BaseDictionaryModel
    {
        public UserBatchCreationModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>A new record of the list (added to it), for the caller to fill.</summary>
        public DataRow CreateNewUser()
        {
            var row = Data.NewRow();
            Data.Rows.Add(row);
            return row;
        }

        /// <summary>Adds the users of an Excel form (<paramref name="addChild"/>: with their child rows).</summary>
        public void LoadExcelData(IBackgroundHandler backgroundHandler, object data, bool addChild)
        {
            throw new NotSupportedException("The layout of the Excel form of the users' batch creation is not known");
        }
    }
}
