using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The model of the synchronisation settings dialog of a reference book.
    /// </summary>
    public class SyncOptionsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            throw new NotSupportedException("Где хранятся настройки синхронизации справочника, неизвестно");
        }
    }
}
