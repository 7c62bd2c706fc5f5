using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the extended dictionaries (entities DICTIONARY_LIQ_FORMS, EXCLUSION_DICT_PFXD, EXCLUSION_DICT_MCHD, EXCLUSION_DICT_VDK, EXCLUSION_DICT_MDK, EXCLUSION_DICT_EDS, EXCLUSION_DICT_EDS_READY, DICTIONARY_ORGANIZATION_LIQ, REPORT_INPUT_MODE_DICT, ORACLE_SETTINGS_SELECT, EXCLUSION_DICT_AUTO_STATUS, SVOD_243N_EOD): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_LIQ_FORMS")]
    [KnownEntityID("EXCLUSION_DICT_PFXD")]
    [KnownEntityID("EXCLUSION_DICT_MCHD")]
    [KnownEntityID("EXCLUSION_DICT_VDK")]
    [KnownEntityID("EXCLUSION_DICT_MDK")]
    [KnownEntityID("EXCLUSION_DICT_EDS")]
    [KnownEntityID("EXCLUSION_DICT_EDS_READY")]
    [KnownEntityID("DICTIONARY_ORGANIZATION_LIQ")]
    [KnownEntityID("REPORT_INPUT_MODE_DICT")]
    [KnownEntityID("ORACLE_SETTINGS_SELECT")]
    [KnownEntityID("EXCLUSION_DICT_AUTO_STATUS")]
    [KnownEntityID("SVOD_243N_EOD")]
    public class ExtendedDictionaryModel : BaseDictionaryModel
    {
        public ExtendedDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>
        /// Fills the columns of the rows (by their links) the entity fills from other dictionaries;
        /// which columns and from where, no file shows.
        /// </summary>
        public void AutoFill(IBackgroundHandler backgroundHandler, Dictionary<int, DataRow> rows)
        {
            AutoFillAsync(rows, CancellationToken.None).GetAwaiter().GetResult();
        }

        public Task AutoFillAsync(Dictionary<int, DataRow> rows, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("Which columns of an extended dictionary are filled automatically, and from where, is not known");
        }

        /// <summary>Whether the list is one of the liquidated organisations or forms.</summary>
        public bool IsDictionaryLiquidation => EntityID != null
            && (EntityID.Value == "DICTIONARY_ORGANIZATION_LIQ" || EntityID.Value == "DICTIONARY_LIQ_FORMS");
    }
}
