/*
 * Builds an HTML protocol of MDKS checks for the rule groups the user selects and hands it to the
 * view. The LOAD_PROTOCOL operation runs a background command that clears the model's Data table,
 * concatenates one protocol fragment per selected group, and stores the result as a single row. On
 * success the view is told to bind that HTML. Fragments are cached in the model's Protocols
 * dictionary by group link, so each group is fetched from the server at most once per model.
 */
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using System.Text;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    /// <summary>
    /// Представление протокола проверки КС
    /// </summary>
    public class SavedFormMDKSProtocolPresenter : BaseDictionaryPresenterTemplate<ISavedFormMDKSProtocolView, SavedFormMDKSProtocolModel>
    {
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            string operationCode = args.OperationCode;

            // Only LOAD_PROTOCOL is handled here; every other code goes to the base
            // implementation.
            if (operationCode == "LOAD_PROTOCOL")
            {
                LoadProtocol(args);
                return;
            }

            base.BackgroundOperation(args);
        }

        private void LoadProtocol(ObjectGroupOperationEventArgs args)
        {
            BeginBackgroundCommand("Загрузка протокола...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                {
                    result = null;

                    // Data is cleared first, so after success it holds exactly one row: either the
                    // selection prompt or the joined protocol.
                    SimpleModel.Data.Clear();

                    if (args.ObjectLinks.Count == 0)
                    {
                        SimpleModel.Data.Rows.Add(
                            string.Format("<H1>Выберите группы правил для отображения протокола</H1>"));
                        return true;
                    }

                    var sb = new StringBuilder();

                    foreach (int objectLink in args.ObjectLinks)
                    {
                        // A cached fragment is reused, so switching the selection back and forth
                        // does not reload groups already seen.
                        if (this.SimpleModel.Protocols.ContainsKey(objectLink))
                        {
                            sb.Append(this.SimpleModel.Protocols[objectLink]);
                        }
                        else
                        {
                            // The first object link of the outcome identifier is passed together
                            // with the group link to fetch that group's stored protocol.
                            string savedFormMDKSGroupProtocol = LoadDataModel2.GetSavedFormMDKSGroupProtocol(bghandler,
                                    this.SimpleModel.OutcomeIdentifier.ObjectLinks[0], objectLink,
                                        new LoadDataContext2(this.DataSource, false));

                            // An empty result is replaced by a line asking to check the group
                            // again, built from the group's code and name in the model tree; this
                            // text is cached just like a real protocol.
                            if (string.IsNullOrEmpty(savedFormMDKSGroupProtocol))
                            {
                                var record = this.SimpleModel.GetRecord(this.SimpleModel.Tree, objectLink,
                                                                        string.Empty);
                                savedFormMDKSGroupProtocol =
                                    string.Format(
                                        "<br><span>Требуется заново проверить группу [{0}] {1}</span><br>", record["code_mdks_group"],
                                        record["name_mdks_group"]);
                            }

                            this.SimpleModel.Protocols.Add(objectLink, savedFormMDKSGroupProtocol);
                            sb.Append(savedFormMDKSGroupProtocol);
                        }
                    }

                    // Only the desktop client gets a full HTML document, with the CSS block
                    // inserted at the front.
                    if (!SvodApplication.IsWebClient)
                    {
                        string css = SvodProtocolUtils.GetCssBlock(SvodProtocolType.SvodCalc);
                        sb.Insert(0, string.Format("<html><head>{0}</head><body>", css));
                        sb.Append("</body></html>");
                    }

                    this.SimpleModel.Data.Rows.Add(sb.ToString());
                    return true;
                })
                .OnCompleted(state =>
                {
                    // The view binds the HTML only on successful completion; failures go to the
                    // error handler below instead.
                    if (state == CompleteState.Success)
                        View.SetHtmlDataSource();
                })
                .OnFailed((s, e) =>
                            DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при подготовке протокола проверки МДКС", e)));
        }
    }
}
