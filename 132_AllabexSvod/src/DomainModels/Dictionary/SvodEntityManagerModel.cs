using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Dictionary
{
    /// <summary>
    /// The manager of the entities (the system dictionaries): gives the description of an entity by its
    /// code (dbo.svod_entity_get); the screen has nothing of its own to save.
    /// </summary>
    public class SvodEntityManagerModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>
        /// The description of the entity of the code, read from the data source given, else the model's
        /// (null: no entity of the code).
        /// </summary>
        public static SvodEntity GetEntity(IBackgroundHandler backgroundHandler, ISimpleModel model, string code, DataSource dataSource = null)
        {
            var table = new LoadDataProxy().GetDataTableAsync(dataSource ?? model.DataSource, new LoadDataIdentifier
            {
                EntityID = code,
                StoredProcedure = "dbo.svod_entity_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_entity_id", code } }
            }).GetAwaiter().GetResult();
            if (table.Rows.Count == 0)
                return null;
            var row = table.Rows[0];
            return new SvodEntity
            {
                Title = row["title"] as string,
                CloseCode = row["close_code"] as string,
                TimeStamp = Convert.ToString(row["time_stamp"]),
                LoadByLocalDb = row["load_by_local_db"] is bool local && local,
                SupportProgressBar = row["support_progress_bar"] is bool progress && progress,
                VisualSchema = row["visual_schema"] as string
            };
        }
    }
}
