/*
 * Handles the SHOW_PROTOCOL operation by fetching MDKS group protocols in the background and
 * showing them as HTML in the view; every other operation code falls through to the base class.
 */
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    /// <summary>
    /// Представление протокола проверки КС
    /// </summary>
    public class ShowMDKSProtocolPresenter : BaseDictionaryPresenterTemplate<IShowMDKSProtocolView, ShowMDKSProtocolModel>
    {
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            string operationCode = args.OperationCode;

            if (operationCode == "SHOW_PROTOCOL")
            {
                string protocol = null;
                // The NAME additional value, defaulting to empty, labels both the progress text
                // and the protocol title.
                string groupName = args.GetAdditional<string>("NAME", string.Empty);
                BeginBackgroundCommand(string.Format("Получение протокола проверки МДКС (группа '{0}')", groupName), BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        // ObjectLinks is read as consecutive pairs, each pair passed as the two
                        // links of one protocol request; for links [10, 3, 10, 4], two fragments
                        // are fetched and concatenated in that order.
                        for (int i = 0; i < args.ObjectLinks.Count; i += 2)
                        {
                            // Appending to a null string treats it as empty in C#, so protocol
                            // starts with the first fragment.
                            protocol += LoadDataModel2.GetSavedFormMDKSGroupProtocol(bghandler, args.ObjectLinks[i], args.ObjectLinks[i + 1],
                                                                                     new LoadDataContext2(
                                                                                         this.DataSource, false));

                        }
                        result = null;
                        return true;
                    })
                    .OnCompleted((s, e) =>
                    {
                        // Nothing is shown when every fetched fragment is empty.
                        if (!string.IsNullOrEmpty(protocol)) View.ShowHtmlProtocol(protocol, string.Format("МДКС (группа '{0}')", groupName));
                    })
                    .OnFailed((s, e) => 
                                DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при получении протокола проверки МДКС", e)));

                return;
            }

            base.BackgroundOperation(args);
        }
    }
}
