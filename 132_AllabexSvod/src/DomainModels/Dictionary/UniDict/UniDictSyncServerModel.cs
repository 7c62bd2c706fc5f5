using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The model of the update of the universal dictionaries' data from the server.
    /// </summary>
    public class UniDictSyncServerModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>Orders the update of the data on the server.</summary>
        public ISaveResult Save(object saveParameters)
        {
            throw new NotSupportedException("Протокол обновления справочников с сервера не известен.");
        }
    }
}
