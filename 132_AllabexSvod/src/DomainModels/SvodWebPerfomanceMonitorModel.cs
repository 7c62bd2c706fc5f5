using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The model of the performance monitor of the web application: it gathers the statistics for the
    /// options the view gives.
    /// </summary>
    public class SvodWebPerfomanceMonitorModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>
        /// Gathers the statistics for <paramref name="options"/>.
        /// </summary>
        public void FillData(object options)
        {
            throw new NotSupportedException("Источник и формат статистики производительности веб-приложения неизвестны");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
