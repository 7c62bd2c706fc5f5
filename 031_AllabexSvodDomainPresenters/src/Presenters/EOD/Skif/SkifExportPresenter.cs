/*
 * Exports reports from a Skif database in two user-driven steps. LoadReports checks that a
 * database name is set. It then loads the report list for the configured server and database into
 * SimpleModel.SkifReports in the background and tells the view when done. ExportReports checks
 * that the save catalog is set and creates that directory on the calling thread. It then runs the
 * model's export in the background and shows the returned protocol as HTML. Failures in either
 * background step go to Tasks.SaveAndShowSvodError. Base subscription runs before, and base
 * unsubscription after, the presenter's own handlers.
 */
using System.Text;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD.Skif;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.EOD.Skif;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.Skif
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    public class SkifExportPresenter : BaseSvodSimplePresenter<ISkifExportView, SkifExportModel>
    {
        #region Переопределенные методы
        /// <exclude>Исключено из документации по причине заполнения в родительском объекте</exclude>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.LoadReports += View_LoadReports;
            View.ExportReports += View_ExportReports;
        }

        /// <exclude>Исключено из документации по причине заполнения в родительском объекте</exclude>
        public override void UnsubscribeFromViewEvents()
        {
            View.LoadReports -= View_LoadReports;
            View.ExportReports -= View_ExportReports;

            base.UnsubscribeFromViewEvents();
        }
        #endregion

        #region Методы
        private void View_LoadReports(ISkifExportView sender, System.EventArgs args)
        {
            // An empty database name shows a warning and starts no background work.
            if (string.IsNullOrEmpty(SimpleModel.Settings.DataBaseName))
            {
                ChooseBox.Show("Введите наименование базы данных Скиф БП", "Внимание",
                               Core.Utils.ChooseBoxButtons.Ok, Core.Utils.ChooseIcons.Warning);
                return;
            }

            BeginBackgroundCommand("Загрузка списка отчетов...",
                      BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                      {
                          // The list is cleared first, so a throwing load leaves null in the model
                          // rather than the previous list.
                          SimpleModel.SkifReports = null;
                          SimpleModel.SkifReports = LoadDataModel2.GetReportsListFromSkif(bgHandler,
                                                                                          SimpleModel.Settings.ServerName,
                                                                                          SimpleModel.Settings.DataBaseName,
                                                                                          new LoadDataContext2(DataSource, false));
                          // The report list reaches the view through the model, so the command's
                          // result stays null.
                          result = null;
                          return true;
                      }).
                    OnCompleted((s2, e2) => View.AfterLoadReports()).
                    OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        private void View_ExportReports(ISkifExportView sender, SkifExportReportsEventArgs args)
        {
            // A missing target catalog stops the export before any background work starts.
            if (string.IsNullOrEmpty(SimpleModel.Settings.SaveCatalog))
            {
                ChooseBox.Show("Не указан каталог для экспорта", "Внимание", Core.Utils.ChooseBoxButtons.Ok,
                               Core.Utils.ChooseIcons.Warning);
                return;
            }

            try
            {
                // If the directory cannot be created, the error is shown and the export is not
                // started.
                PathHelper.CreateDirectory(SimpleModel.Settings.SaveCatalog);
            }
            catch (System.Exception e)
            {
                Tasks.SaveAndShowSvodError(e.Message, e);
                return;
            }

            // The background lambda sets this variable and OnCompleted reads it. It stays null if
            // the export returned nothing, and then no protocol is shown.
            StringBuilder protocol = null;

            BeginBackgroundCommand("Экспорт отчетов...",
                           BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                           {
                               // The ids and format chosen in the view are passed straight to the
                               // model.
                               protocol = SimpleModel.ExportReports(bgHandler, args.Ids, args.Format);
                               result = null;
                               return true;
                           })
                .OnCompleted((s2, e2) =>
                                 {                                    
                                     if (protocol != null)
                                     {
                                         View.ShowHtmlProtocol(protocol.ToString());
                                     }
                                 })
                .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3))
                .OnProgress(OnProgress));
        }
        #endregion
    }
}
