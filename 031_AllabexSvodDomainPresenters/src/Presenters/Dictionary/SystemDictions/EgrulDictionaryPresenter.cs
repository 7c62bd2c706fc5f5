/*
 * Handles the "LOAD" background operation by passing each listed INN to the model's
 * SyncWithEGRULAsync, and hands other operation codes to the base presenter. The sync loop runs
 * through TaskBuilder in the view context with progress text, and one DataTable is passed to every
 * model call. If the table has rows afterwards, it is rendered as an HTML protocol on views that
 * support it. Any exception is saved and shown through ExceptionUtils.
 */
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using System.Data;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Multithreading;
using Allabex.Utilities;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    public class EgrulDictionaryPresenter : BaseDictionaryPresenter<IEgrulDictionaryView, EgrulDictionaryModel>
    {
        public EgrulDictionaryPresenter(BaseDictionaryPresenterDeps<IEgrulDictionaryView, EgrulDictionaryModel> deps) : base(deps)
        {

        }

        public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
        {
            if (args.OperationCode == "LOAD")
            {
                await SyncDataEGRULAsync(args.ObjectCodes, token);
            }
            else
            {
                await base.BackgroundOperationAsync(args, token);
            }
        }

        private async Task SyncDataEGRULAsync(List<string> inns, CancellationToken cancellationToken)
        {
            // The same table goes to every SyncWithEGRULAsync call and also gets rows for blank
            // INNs, so it gathers one protocol for the whole run.
            var protocol = new DataTable();
            protocol.AddColumn("inn", typeof(string));
            protocol.AddColumn("result", typeof(string));

            try
            {
                await TaskBuilder.FromAsync(async (p, ct) =>
                        {
                            for (int i = 0; i < inns.Count; i++)
                            {
                                // A blank entry skips the model call and reports no progress; it
                                // only adds an error row.
                                if (!inns[i].IsNullOrDBNullOrEmpty())
                                {
                                    // The counter starts at 1 and counts blank entries too, so the
                                    // third of five entries shows "3 из 5".
                                    p.Report(new ProgressInfo($"Синхронизация: {i + 1} из {inns.Count}"));
                                    await Model.SyncWithEGRULAsync(inns[i], protocol, ct);
                                }
                                else protocol.Rows.Add("Не указан ИНН", "Ошибка");
                            }
                        })
                        .RunInViewContext(ViewContext, "Синхронизация...");

                // When the table is empty, nothing is shown.
                if (protocol.Rows.Count > 0)
                {
                    if (View is IBaseSvodView svodView)
                    {
                        var user = await SvodUserAccessor.GetCurrentUserAsync(cancellationToken);
                        // The dictionary maps the column names to the protocol's headers, and the
                        // current user's CSS styles the HTML.
                        svodView.ShowHtmlProtocol(SvodHtmlProtocol.GetHtmlProtocol(protocol,
                            new Dictionary<string, string>
                            {
                                {"inn","ИНН организации"},
                                {"result","Результат синхронизации"}
                            }, "Протокол синхронизации", user.HtmlCustomCss).ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при синхронизации справочника ЕГРЮЛ", ex);
            }
        }
    }
}
