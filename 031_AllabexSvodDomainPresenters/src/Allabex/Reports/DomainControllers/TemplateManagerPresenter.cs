using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;
using Allabex.Reports.DomainModels;

namespace Allabex.Reports.DomainControllers
{
    /// <summary>
    /// The manager of the report templates (the task Reports.TemplateManager.OpenTemplateName opens it). Its screen and the
    /// form the templates are edited in are in no part, so opening it refuses.
    /// </summary>
    public class TemplateManagerPresenter
    {
        /// <summary>How the manager opens.</summary>
        public TemplateManagerModel Model { get; } = new TemplateManagerModel();

        /// <summary>Opens the manager, its frame changed by <paramref name="viewContextOverride"/>, and loads its templates.</summary>
        public Task OpenAndBuildAsync(DataSource dataSource, ViewContextOverride viewContextOverride, LoadOutcomeMode loadMode, IViewState viewState,
            CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The manager of the report templates (its screen and the form of the templates) is in no part.");
        }
    }
}
