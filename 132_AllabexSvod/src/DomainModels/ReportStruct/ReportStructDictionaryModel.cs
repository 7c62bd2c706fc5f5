using System;
using System.Collections.Generic;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.ReportStruct
{
    /// <summary>
    /// The model of the dictionary of the report forms (the report generator): the list of the records of its entity.
    /// </summary>
    public class ReportStructDictionaryModel : BaseDictionaryModel
    {
        public ReportStructDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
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
