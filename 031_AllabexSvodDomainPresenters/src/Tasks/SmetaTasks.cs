/*
 * Processes queued estimate calculations: each row of dbo.r_calc_smeta with state 0 becomes a
 * background command. That command calculates the linked saved form, sends the parameters it
 * yields as a macro request to a remote service, and saves the returned data through a stored
 * procedure. SaveProtocol then writes a state and a protocol text back to the row: 1 on success,
 * -1 on failure. BgCommand keeps querying for pending rows until none are left. Rows run in
 * parallel and are waited for in batches of 32 through one AutoResetEvent per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.BPMS;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Serialization;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Utilities;
using Allabex.Webservice.Client;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Задачи подсистемы Смет
    /// </summary>
    public static class SmetaTasks
    {
        /// <summary>
        /// Registered task entry point. The work runs on a separate task so the caller returns at
        /// once; being async void, exceptions from the loop are caught and logged here.
        /// </summary>
        [Task("Svod.LoadReportsFromSmeta", "", "", true)]
        public static async void LoadReportsFromSmeta(IPresenter presenter, DataSource dataSource, IBackgroundHandler backGroundHandler)
        {
            // The Task is created and started explicitly, so BgCommand runs on the thread pool
            // while this method awaits it.
            var task = new Task(() => BgCommand(backGroundHandler, dataSource, presenter));
            task.Start();
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                ErrorHelper.LogError(ex.Message, ex);
            }
        }

        /// <summary>
        /// Repeats whole passes over the pending rows; a pass ends only after every command started
        /// in it has signalled its event.
        /// </summary>
        public static void BgCommand(IBackgroundHandler backGroundHandler, DataSource dataSource, IPresenter presenter)
        {
            while (true)
            {
                // Rows leave this result once SaveProtocol sets their state to 1 or -1, which is
                // what lets the outer loop eventually stop.
                var tableProtocols = LoadDataModel2.ExecuteQuery(backGroundHandler, dataSource, presenter.SessionContext,
                    "select * from dbo.r_calc_smeta where state = 0",
                    "select * from dbo.r_calc_smeta where state = 0").Tables[0];
                // Exits when the query returns no table or no pending rows.
                if (tableProtocols == null || tableProtocols.Rows.Count == 0)
                {
                    break;
                }

                var waitHandlers = new List<AutoResetEvent>();

                foreach (DataRow protocol in tableProtocols.Rows)
                {
                    // Starts unset and is set by the command body or by its completion or failure
                    // callbacks, so the batch wait below is released however the command ends.
                    var waitHandler = new AutoResetEvent(false);

                    // The saved-form link is passed to the command as a parameter and read back
                    // inside it.
                    var link = protocol.GetValue("LINK_SAVED_FORM", 0);

                    presenter.BeginBackgroundCommand("Загрузка отчетов из Сметы",
                        BghBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object commandResult, object[] parameters) =>
                        {
                            // The link passed to BeginBackgroundCommand is read from index 1 and
                            // cast to int.
                            var savedFormLink = (int)parameters[1];
                            commandResult = null;

                            // The delegate is synchronous, so the async calculation is blocked on
                            // here.
                            var calcResult = LoadDataModel2
                                .CalculateSavedForm3Async(dataSource, savedFormLink).GetAwaiter().GetResult();
                            // A result that is not a DataSet is treated as an error; its ToString
                            // text becomes the protocol in the else branch.
                            var model = calcResult as DataSet;

                            if (model != null)
                            {
                                var settings = SmetaModel.GetParameters(model);

                                // Overrides the procedure name in the macro request before it is
                                // serialized and sent.
                                settings.MacroRequest.Macro.Proc.Name = "SvodServiceReportCalc";

                                try
                                {
                                    // Registers the service address with the certificate
                                    // validation helper before the remote call is made.
                                    ServerCertificateValidationHelper.AddTrustServerCertificates(settings.Service, false, false);

                                    // Start time, recorded only on the successful save path
                                    // together with the end time.
                                    var begin = DateTime.Now;

                                    // The macro request is serialized to XML and sent with the
                                    // server, base, login and password taken from the calculated
                                    // settings.
                                    var answerXml = ServiceHelper.ExecuteMacroSignIn(
                                        dataSource.Connection, settings.Service,
                                        settings.Server, settings.Base, string.Empty,
                                        settings.Login, settings.Password,
                                        Serializer.XmlSerializeToString(settings.MacroRequest));

                                    // The XML answer is read back as a BPMSMacroAnswer.
                                    var answer = Serializer.XmlDeserialize<BPMSMacroAnswer>(answerXml);

                                    // The call counts as failed when there is no answer, no
                                    // document rows, zero rows, or Param.Error is anything other
                                    // than "0"; the row is then marked -1 with ErrorMsg as its
                                    // protocol.
                                    if (answer?.Data?.Docs?.Rows == null ||
                                        (answer.Data?.Docs?.Rows?.Length == 0 || answer.Param?.Error != "0"))
                                    {
                                        SaveProtocol(bghandler, dataSource, presenter.SessionContext, savedFormLink,
                                            answer?.Param?.ErrorMsg, -1);
 
                                        // This early return does not set waitHandler itself and
                                        // leaves signalling to the OnCompleted callback.
                                        return true;
                                    }
                                    else
                                    {
                                        // The first document row carries a serialized DataSet in
                                        // VarText.
                                        var doc = Serializer.XmlDeserialize<DataSet>(answer.Data.Docs.Rows[0].VarText.Value);
                                        // A non-empty first cell of the first table is treated as
                                        // an error message from the service, and nothing is saved.
                                        if (doc.Tables[0].Rows.Count > 0 && !doc.Tables[0].Rows[0][0].IsNullOrDBNullOrEmpty())
                                        {
                                            SaveProtocol(bghandler, dataSource, presenter.SessionContext, savedFormLink,
                                                doc.Tables[0].Rows[0][0].ToString(), -1);

                                            return true;
                                        }

                                        // The second table is renamed to #tabValue before the
                                        // DataSet is handed to the save.
                                        doc.Tables[1].TableName = "#tabValue";

                                        var result = SaveCalcResults(bghandler, dataSource, presenter.SessionContext, doc, savedFormLink);

                                        var end = DateTime.Now;

                                        // State is 1 when the save reports ErrorID 0 and -1
                                        // otherwise; only this path stores begin and end dates.
                                        SaveProtocol(bghandler, dataSource, presenter.SessionContext, savedFormLink,
                                            result.Protocol, result.ErrorID == 0 ? 1 : -1,
                                            begin, end);
                                    }
                                }
                                catch (WebException ex)
                                {
                                    // Network failures are recorded on the row with the exception
                                    // message and state -1.
                                    SaveProtocol(bghandler, dataSource, presenter.SessionContext, savedFormLink, ex.Message, -1);

                                    waitHandler.Set();
                                }
                            }
                            else
                            {
                                SaveProtocol(bghandler, dataSource, presenter.SessionContext, savedFormLink, calcResult.ToString(), -1);
                            }

                            // The event is set here as well as in the callbacks, so the batch wait
                            // does not depend on which path ran.
                            waitHandler.Set();

                            return true;
                        }, link)
                            .OnCompleted((bghandler, completeState) => waitHandler.Set())
                            .OnFailed((bghandler, exception) =>
                            {
                                // On failure the link is recovered from the handler arguments, so
                                // that the row can still be marked -1.
                                var backHandler = bghandler as IBackgroundHandler;

                                if (((object[])backHandler?.Arguments)?.Length > 0)
                                {
                                    var arg = ((object[])backHandler.Arguments)[1];
                                    if (arg is int)
                                    {
                                        var lnk = (int)arg;

                                        SaveProtocol(backHandler, dataSource, presenter.SessionContext, lnk,
                                            exception.Message,
                                            -1);
                                    }
                                }

                                waitHandler.Set();
                            }), new ViewContextOverride());

                    waitHandlers.Add(waitHandler);

                    // Once 32 commands are running, the loop waits for all of them before starting
                    // more, which keeps each WaitAll call under its 64-handle limit.
                    if (waitHandlers.Count == 32)
                    {
                        var w = waitHandlers.ToArray();

                        WaitHandle.WaitAll(w);

                        waitHandlers.Clear();
                    }
                }

                // Waits for the last partial batch, for example 70 rows run as 32, 32 and then 6,
                // before the table is queried again.
                if (waitHandlers.Count > 0)
                {
                    var w = waitHandlers.ToArray();
                    WaitHandle.WaitAll(w);
                }
            }
        }

        /// <summary>
        /// Writes the outcome for every row with the given link_saved_form; the dates are written
        /// only when both startDate and endDate are supplied.
        /// </summary>
        private static void SaveProtocol(IBackgroundHandler bgHandler, DataSource dataSource,
            Allabex.DbClient.IDbSessionContext sessionContext, int savedFormLink, string protocol, int state,
            DateTime? startDate = null, DateTime? endDate = null)
        {
            // Single quotes in the protocol are doubled, so it's becomes 'it''s'; a null protocol
            // yields an empty quoted string.
            var sql = "update a " +
                      $"set state = {state}, protocol = '{protocol?.Replace("'", "''")}'" +
                      (startDate != null && endDate != null
                          ? ",begin_date = " + ((DateTime) startDate).ToSqlValueString() +
                            ",end_date = " + ((DateTime) endDate).ToSqlValueString()
                          : "") +
                      "from dbo.r_calc_smeta a " +
                      $" where a.link_saved_form = {savedFormLink}";

            LoadDataModel2.ExecuteQuery(bgHandler, dataSource, sessionContext, sql, sql);
        }

        private static SvodSaveResult SaveCalcResults(IBackgroundHandler bgHandler, DataSource dataSource,
            Allabex.DbClient.IDbSessionContext sessionContext, DataSet ds, int link)
        {
            // Saves the returned DataSet through dbo.RN_CALC_SMETA with a fresh random uGUID on
            // each call, the saved-form link and iModeSave set to 1.
            return SaveDataModel2.SaveData(bgHandler, dataSource, sessionContext, new SaveDataIdentifier2
            {
                EntityID = "SAVE_SMETA_CALC",
                SaveData = ds,
                StoredProcedure = "dbo.RN_CALC_SMETA",
                StoredProcedureGuidParams =
                    new Allabex.Utilities.Serialization.SerializableDictionary<string, Guid?>
                    {
                        {"uGUID", Guid.NewGuid()}
                    },
                    StoredProcedureIntParams =
                        new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                        {
                            {"iLINK_SAVED_FORM", link},
                            {"iModeSave", 1}
                        }
            });
        }
    }
}
