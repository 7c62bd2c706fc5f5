using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainModels.Tasks
{
    /// <summary>
    /// Opens saved forms in the report screen (ReportPresenter2) for other screens and tasks.
    /// </summary>
    public static class SavedFormTasks
    {
        /// <summary>
        /// Opens the saved form. Without a view state the form opens with its form link and code;
        /// a hyperlink names the table the form opens at.
        /// </summary>
        public static void OpenSavedForm(SavedFormOpenInfo savedForm, int? hyperLink = null, IViewState viewState = null)
        {
            ReportPresenter2.OpenReport(savedForm.DataSource, savedForm.SavedFormLink,
                viewState ?? new ReportViewState { FormLink = savedForm.FormLink, FormCode = savedForm.FormCode, TableLink = hyperLink ?? 0 });
        }

        /// <summary>
        /// Opens the saved form with the given link from the model's data source.
        /// </summary>
        public static void OpenSavedFormByLink(ISimpleModel model, int savedFormLink)
        {
            OpenSavedForm(new SavedFormOpenInfo { SavedFormLink = savedFormLink, DataSource = model.DataSource });
        }

        /// <summary>
        /// Opens the report screen for the identifier in the given view context.
        /// </summary>
        public static void OpenSavedFormInternal(DataSource dataSource, ReportIdentifier identifier, ViewContext viewContext, IViewState viewState)
        {
            var identifier2 = new ReportIdentifier2
            {
                SavedFormLink = identifier.SavedFormLink,
                SavedFormLinks = identifier.SavedFormLinks,
                CopyLink = identifier.CopyLink,
                TaskLink = identifier.TaskLink,
                FormLink = identifier.FormLink,
                FormCode = identifier.FormCode,
                BudgetLink = identifier.BudgetLink,
                OrganizationLink = identifier.OrganizationLink,
                ObjectCode = identifier.ObjectCode,
                Period = identifier.Period,
                IsExclusive = identifier.IsExclusive,
                TableLink = identifier.TableLink
            };
            DomainProvider.ResolvePresenter<ReportPresenter2>(dataSource, identifier2, viewContext).BeginOpen(viewState);
        }

        /// <summary>
        /// Shows the check protocol of the saved form (inter-document check sums).
        /// </summary>
        public static void OpenVDKSProtocol(ISimplePresenter presenter, SavedFormOpenInfo savedForm)
        {
            WebTasks.OpenVDKSProtocol(presenter, savedForm);
        }

        public static void CreateSavedFormByTiming(ISimplePresenter presenter, SavedFormOpenInfo savedForm, DataSet timing)
        {
            throw new NotSupportedException("Как строки графика планировщика переносятся в новую форму, не показано ни одним файлом");
        }

        public static void ImportServiceIXTEREN(ISimplePresenter presenter, DateTime beginDate, DateTime endDate, string maket, DataSource dataSource)
        {
            throw new NotSupportedException("Протокол внешнего сервиса импорта IXTEREN неизвестен");
        }

        public static void SendNotice(ISimplePresenter presenter, SavedFormOpenInfo savedForm)
        {
            throw new NotSupportedException("Как и куда отправляется уведомление по форме, не показано ни одним файлом");
        }
    }
}
