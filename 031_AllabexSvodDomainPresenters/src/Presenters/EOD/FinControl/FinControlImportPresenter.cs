/*
 * Imports reports from Fin-Control in the background for the selected organizations and forms,
 * shows errors from that service, and handles actions on the results grid. An import starts either
 * from the view's ImportFromFincontrol event, which first checks that organizations and forms were
 * chosen, or from the "REIMPORT" grid operation, which takes both lists from the event's
 * additional data. Both paths end in ImportReports. ImportReports runs one background command
 * that, for every form and every organization with an INN, fetches the report by the sync or async
 * method set in the model settings, then calls SimpleModel.ImportFile with the returned status.
 * Failures are split into address errors, web errors whose response body is shown as an HTML
 * protocol, and all other errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.Multithreading.BackgroundTasks;
using Allabex.Svod.DomainModels.EOD.FinControl;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Structures.EOD;
using Allabex.Svod.Views.UI.EOD.FinControl;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Tasks;
using System.Net;
using System.IO;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.FinControl
{
    /// <summary>
    /// Класс презентера для окна импорта отчетов из Фин-Контрол
    /// </summary>
    public class FinControlImportPresenter : BaseSvodSimplePresenter<IFinControlImportView, FinControlImportModel>
    {
        #region Обработчики событий

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            // Both handlers are removed again in UnsubscribeFromViewEvents, where a new delegate
            // for the same method compares equal, so -= finds it.
            View.ImportFromFincontrol+=new Core.Views.Events.ViewEventHandler<IFinControlImportView, EventArgs>(View_ImportFromFincontrol);
            View.GroupOperation+=new Core.Views.Events.ViewEventHandler<IFinControlImportView, Views.UI.Dictionary.Abstract.ObjectGroupOperationEventArgs>(View_GroupOperation);
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.ImportFromFincontrol-=new Core.Views.Events.ViewEventHandler<IFinControlImportView, EventArgs>(View_ImportFromFincontrol);
            View.GroupOperation-=new Core.Views.Events.ViewEventHandler<IFinControlImportView, Views.UI.Dictionary.Abstract.ObjectGroupOperationEventArgs>(View_GroupOperation);

            base.UnsubscribeFromViewEvents();
        }

        void View_ImportFromFincontrol(IFinControlImportView sender, EventArgs args)
        {
            var organizations = sender.Organizations;
            var formCodes = sender.FormCodes;
            // Either check failing shows a warning and returns before any background work starts.
            if (organizations == null || organizations.Count == 0)
            {
                Core.Utils.ChooseBox.Show(
                    "Не выбрана ни одна организация или у выбранных организаций не проставлен ИНН",
                    "Внимание", Core.Utils.ChooseBoxButtons.Ok, Core.Utils.ChooseIcons.Warning);
                return;
            }

            if (formCodes == null || formCodes.Count == 0)
            {
                Core.Utils.ChooseBox.Show(
                    "Не выбрана ни одна форма для импорта",
                    "Внимание", Core.Utils.ChooseBoxButtons.Ok, Core.Utils.ChooseIcons.Warning);
                return;
            }

            ImportReports(formCodes, organizations);
        }

        private void ImportReports(IEnumerable<string> formCodes,
            System.Collections.Generic.List<FinControlOrganizationDescription> organizations)
        {
            // The INN check runs only when exactly one organization is chosen. With several, those
            // without an INN are skipped by the loop below, and if none has one, nothing is
            // imported.
            if (organizations.Count == 1)
            {
                if (String.IsNullOrEmpty(organizations[0].Inn) || String.IsNullOrEmpty(organizations[0].Inn.Trim()))
                {
                    Core.Utils.ChooseBox.Show(
                        "Не указан ИНН у выбранной организации",
                        "Внимание", Core.Utils.ChooseBoxButtons.Ok, Core.Utils.ChooseIcons.Warning);
                    return;
                }
            }

            // Progress events of the command go to OnProgress.
            BeginBackgroundCommand("Загрузка отчетов...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        // Forms form the outer loop, so forms F1, F2 and organizations A, B run in
                        // the order F1/A, F1/B, F2/A, F2/B. Each pair is fetched and imported
                        // before the next one starts.
                        foreach (var formCode in formCodes)
                        {
                            foreach (
                                var org in organizations.Where(r => !String.IsNullOrEmpty(r.Inn)))
                            {
                                // Settings.Method selects the fetch: Sync calls
                                // ImportFromFincontrolSync, and any other value calls the async
                                // variant, which also receives bgHandler.
                                var taskStatus = SimpleModel.Settings.Method ==
                                                 FinControlImportModel.MethodExecute.Sync
                                                     ? SimpleModel.ImportFromFincontrolSync(org, formCode) // синхронный метод
                                                     : SimpleModel.ImportFromFincontrolAsync(bgHandler, org, formCode); // асинхронный метод

                                // The status from either fetch method is passed on to ImportFile
                                // along with the background handler.
                                SimpleModel.ImportFile(bgHandler, org, formCode, taskStatus);
                            }
                        }
                        return true;
                    }
                    )
                .OnCompleted((s, e) => { })
                .OnFailed((s, e) =>
                              {
                                  // UriFormatException means an address could not be parsed as a
                                  // URI. The user is warned, and the window is brought back to the
                                  // front.
                                  if (e is UriFormatException)
                                  {
                                      Core.Utils.ChooseBox.Show(
                                          "Ошибка в адресе. Проверьте правильность ввода адреса",
                                          "Внимание", Core.Utils.ChooseBoxButtons.Ok, Core.Utils.ChooseIcons.Warning);

                                      if (s is IBackgroundHandlerInViewContext)
                                      {
                                          ViewContext vc = ((IBackgroundHandlerInViewContext) s).ViewContext;
                                          if (vc != null)
                                              vc.BringToForeground(null, true);
                                      }

                                      return;
                                  }

                                  // For a WebException, the response body is read as UTF-8 so that
                                  // the service's own error text can be shown.
                                  var ex = e as WebException;
                                  if (ex != null)
                                  {
                                      string message;
                                      using (Stream stream = NetUtils.GetResponseStream(ex.Response, true))
                                      {
                                          using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                                              message = reader.ReadToEnd();
                                      }

                                      // An empty body falls back to the exception's own message.
                                      if (String.IsNullOrEmpty(message))
                                          message = e.Message;
                                      else
                                      {
                                          int ind = message.IndexOf("Не найдена организация с заданным ИНН", StringComparison.InvariantCultureIgnoreCase);
                                          // The test is ind > 0, so a match at index 0 is not
                                          // handled and the body is shown whole.
                                          if (ind > 0)
                                          {
                                              // Keeps only the text from the "organisation not
                                              // found" phrase up to the following "в Allabex"
                                              // marker, dropping the surrounding page markup.
                                              int ind2 = message.IndexOf("в Allabex", ind, StringComparison.InvariantCultureIgnoreCase);
                                              // For example, the phrase at index 120 and the
                                              // marker at 180 give Substring(120, 60). Without a
                                              // marker, the whole body is kept.
                                              if (ind2 > 0)
                                                  message = message.Substring(ind, ind2 - ind);
                                          }
                                      }

                                      // The window is brought forward before the protocol is shown
                                      // in it.
                                      if (s is IBackgroundHandlerInViewContext)
                                      {
                                          ViewContext vc = ((IBackgroundHandlerInViewContext)s).ViewContext;
                                          if (vc != null)
                                              vc.BringToForeground(null, true);
                                      }

                                      // The text, either the whole body or the trimmed part, is
                                      // shown by the view as HTML.
                                      View.ShowHtmlProtocol(message);
                                  }
                                  else
                                      DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
                              })
                .OnProgress(OnProgress)
                );
        }

        #endregion

        #region Обработчики догрузки данных в грид формы

        /// <summary>
        /// Handles grid actions; operation codes not listed here are ignored.
        /// </summary>
        private void View_GroupOperation(IFinControlImportView sender, Views.UI.Dictionary.Abstract.ObjectGroupOperationEventArgs args)
        {
			switch (args.OperationCode)
			{
				case "REPORT_FORM":
					// Only the first selected link is opened, and with no links nothing happens.
					if (args.ObjectLinks != null && args.ObjectLinks.Count > 0)
						SavedFormTasks.OpenSavedFormByLink(SimpleModel, args.ObjectLinks[0]);
					break;

				case "REIMPORT" :
                    // Additional must be a Dictionary<string,object> holding a List<string> under
                    // "FORMS" and a List<FinControlOrganizationDescription> under
                    // "LINK_ORGANIZATION", or these casts throw.
                    var dctAdditionalData = (Dictionary<string, object>)args.Additional;
                    var formCodes = (List<string>) dctAdditionalData["FORMS"];
                    var organizations = (List<FinControlOrganizationDescription>) dctAdditionalData["LINK_ORGANIZATION"];
                    // Re-import skips the empty-selection checks of View_ImportFromFincontrol but
                    // still passes through the single-organization INN check in ImportReports.
                    ImportReports(formCodes, organizations);
			        break;
			}
        }

        #endregion
    }
}
