using System;
using System.Collections.Generic;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.ReportStruct
{
    /// <summary>
    /// The model of the dictionary of the report forms (the report generator, entity REPORT_GENERATOR: the screens that pick a
    /// form open it by no entity): the forms (dbo.report_generator_get).
    /// </summary>
    [Allabex.Core.DomainControllers.Abstract.KnownEntityID("REPORT_GENERATOR")]
    public class ReportStructDictionaryModel : BaseDictionaryModel
    {
        public ReportStructDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.report_generator_get";
            return identifier;
        }

        /// <summary>Delete the forms without asking.</summary>
        public bool ForceDelete { get; set; }

        /// <summary>Prepares the list of the forms (dbo.get_dict_forms) for a screen that picks from it.</summary>
        public static void ConfigureFormList(System.Data.DataTable forms)
        {
            throw new NotSupportedException("How the list of the forms is prepared for the screens that pick from it is shown in no part.");
        }

        /// <summary>
        /// Makes the objects of the business processes for the forms <paramref name="formLinks"/>.
        /// </summary>
        public void CreateObjectBpms(IBackgroundHandler bgHandler, List<int> formLinks)
        {
            throw new NotSupportedException("How the objects of the business processes are made for the forms is shown in no part.");
        }
    }
}
