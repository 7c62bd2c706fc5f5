/*
 * Extends the generic dictionary presenter with two background operations chosen by operation
 * code: showing an MCHD document and importing MCHD files. Showing loads the XML on demand and
 * caches it in the model row. Importing passes file names to the model, shows its report and
 * reloads the list. Other codes go to the base handler.
 */
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Multithreading;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class MchdImportPresenter : BaseDictionaryPresenter<IMchdImportView, MchdImportModel>
    {
        public MchdImportPresenter(BaseDictionaryPresenterDeps<IMchdImportView, MchdImportModel> deps) : base(deps)
        {

        }
        /// <summary>
        /// Each branch runs its slow work as a view-context task with progress text, and errors are
        /// saved and shown rather than rethrown.
        /// </summary>
        public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
        {
            switch (args.OperationCode)
            {
                case "SHOW_MCHD":
                {
                    // Only the first selected link is used; any further selected rows are ignored.
                    var link = args.ObjectLinks[0];
                    var row = Model.GetRecord(link);
                    string protocol = DataSetUtils.GetString(row, "MCHD_XML", false);
                    // Empty means the XML was not loaded yet; after a successful fetch the row
                    // holds it, so showing the same record again skips the data source call.
                    if (string.IsNullOrEmpty(protocol))
                    {
                        ViewContextTask<string> taskBuilder = TaskBuilder.FromAsync<string>(
                            async ct => await LoadDataProxy.GetFullMchdXmlAsync(DataSource, link, ct)
                        );
                        try
                        {
                            // запускаем в контексте интерфейса
                            protocol = await taskBuilder.RunInViewContext(ViewContext, "Чтение информации...");
                            row["MCHD_XML"] = protocol;
                        }
                        catch (Exception e)
                        {
                            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка", e);
                        }
                    }
                    View.ShowHtmlProtocol(protocol, "МЧД");
                }
                    break;
                case "IMPORT_MCHD":
                {
                    try
                    {
                        // A wrong type for args.Additional throws inside the try and reaches the
                        // error handler; a FileNames value that is not a string array reaches the
                        // model as null.
                        string message = await TaskBuilder.FromAsync<string>(
                                ct => Model.ImportMchdAsync(((Dictionary<string, object>)args.Additional)["FileNames"] as string[], ct)
                            )
                            .RunInViewContext(ViewContext, "Чтение информации...");
                        if (!string.IsNullOrEmpty(message))
                        {
                            View.ShowHtmlProtocol(message, "Импорт МЧД");
                        }
                        // Reload runs only after a successful import, so new records appear; on
                        // failure the list is left unchanged.
                        await ReloadAsync(cancellationToken: token);
                    }
                    catch (Exception e)
                    {
                        ExceptionUtils.SaveAndShowError(DataSource, "Ошибка", e);
                    }
                }
                    break;
                default:
                    await base.BackgroundOperationAsync(args, token);
                    break;
            }
        }
    }
}
