using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The tree of the universal dictionaries (dbo.unidict_tree_get: the dictionaries, one row each);
    /// dictionaries deleted from it are deleted on save (dbo.unidict_delete, their links as a list).
    /// </summary>
    [Allabex.Core.DomainControllers.Abstract.KnownEntityID("UNIDICT_TREE")]
    public class UniDictTreeModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public UniDictTreeModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The tree (its data set: the dictionaries).</summary>
        public new RelationalOutcome Outcome
        {
            get => (RelationalOutcome)base.Outcome;
            private set => base.Outcome = value;
        }

        /// <summary>The links of the dictionaries to delete on save (null: none).</summary>
        public List<int> DeletedDictions { get; set; }

        /// <summary>
        /// The link of the universal dictionary of the code <paramref name="code"/> in the data base the user signed in to
        /// (dbo.unidict_link_get); 0 when there is no such dictionary.
        /// </summary>
        public static int GetDictionLink(IBackgroundHandler backgroundHandler, string code)
        {
            return Allabex.Svod.DomainModels.Dictionary.SystemDictions.OrganizationModel.GetDictionaryUnidictLink(backgroundHandler,
                Allabex.Svod.Utils.SvodApplication.CurrentUser.OriginalDataSource, code) ?? 0;
        }

        /// <summary>Reads the tree of the dictionaries.</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            var data = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier { StoredProcedure = "dbo.unidict_tree_get" })
                .GetAwaiter().GetResult();
            Outcome = new RelationalOutcome { Data = data };
        }

        /// <summary>Takes the dictionary of the link out of the tree.</summary>
        public void DeleteItem(int link)
        {
            foreach (var row in Outcome.Data.Tables[0].Rows.Cast<DataRow>()
                         .Where(r => r.RowState != DataRowState.Deleted && (int)r["link_diction"] == link).ToList())
                row.Delete();
        }

        /// <summary>Marks the dictionary of the link to be deleted on save.</summary>
        public void DeleteDiction(int link)
        {
            (DeletedDictions ??= new List<int>()).Add(link);
        }

        /// <summary>Deletes the dictionaries marked for deletion.</summary>
        public ISaveResult Save(object saveParameters = null)
        {
            if (DeletedDictions == null || DeletedDictions.Count == 0)
                return new SvodSaveResult();
            m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.unidict_delete",
                StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string>
                {
                    { "v_links", string.Join(",", DeletedDictions) }
                }
            }).GetAwaiter().GetResult();
            DeletedDictions = null;
            return new SvodSaveResult();
        }

        /// <summary>Lets go of the tree.</summary>
        public void ClearResources()
        {
            Outcome?.Data?.Dispose();
        }
    }
}
