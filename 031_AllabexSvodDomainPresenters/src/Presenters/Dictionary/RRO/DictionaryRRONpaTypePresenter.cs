/*
 * Presents the RRO Npa type dictionary through the shared template and replaces only its export.
 */
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Dictionary.RRO;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.RRO;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.RRO;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO
{
    public class DictionaryRRONpaTypePresenter : BaseDictionaryPresenterTemplate<IDictionaryRRONpaTypeView, DictionaryRRONpaTypeModel>
    {
        #region [ Overrided Base Methods ]
        
        #region [ OnExport ]

        /// <summary>
        /// Ignores the export arguments and exports just this one dictionary, identified by the
        /// model's DictionLink, through UniDictTasks.ExportUniDict.
        /// </summary>
        public override void OnExport(Allabex.Svod.Views.UI.Abstract.BaseSvodExportEventArgs args)
        {
            UniDictTasks.ExportUniDict(DataSource, new List<int>() { SimpleModel.DictionLink }, null);
        }
        #endregion
        #endregion
    }
}
