/*
 * Runs a manual database synchronization of the selected saved forms as a background command when
 * the "SYNCHRONIZE" group operation is requested. The selected links are packed into a one-table
 * DataSet, a fresh Guid is set on a clone of the model identifier and passed to
 * ModifyOutcomeIdentifier, and then StartManualDBSync is started with SimpleModel.Identifier's
 * first object link and Guid. A timer created before the run is disposed in both the completion
 * and the failure handler, which either shows a completion box or saves and shows the error.
 */
using System;
using System.Data;
using System.Linq;
using System.Timers;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Schedule;
using SvodApplication = Allabex.Svod.Utils.SvodApplication;

namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    public class DataBaseSyncReportsSelectPresenter : BaseDictionaryPresenterTemplate<IDataBaseSyncReportsSelectView, DataBaseSyncReportsSelectModel>
    {
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            string operationCode = args.OperationCode;
            switch (operationCode)
            {
                case "SYNCHRONIZE":
                    {
                        // A null or empty selection returns before any timer is created or
                        // background work starts.
                        if (args.ObjectLinks == null || !args.ObjectLinks.Any())
                            return;

                        var timer = CreateTimer();

                        var sbInteractionIdentifier = (BaseDictionaryIdentifier)((BaseDictionaryIdentifier)SimpleModel.Identifier).Clone();
                        sbInteractionIdentifier.Guid = Guid.NewGuid();
                        SimpleModel.ModifyOutcomeIdentifier(sbInteractionIdentifier);

                        DataSet ds = new DataSet();
                        var dt = ds.Tables.Add();
                        DataSetUtils.AddColumn(dt, "LINK_SAVED_FORM", typeof(Int32));
                        // STATUS gets a default of 0, so each row added below starts at 0 and only
                        // LINK_SAVED_FORM is filled from the selection.
                        DataSetUtils.AddColumn(dt, "STATUS", typeof(Int32), 0);

                        // Each link becomes one row whose single value lands in the first column,
                        // so links [5, 9] give rows (5, 0) and (9, 0).
                        args.ObjectLinks.ForEach(sv => dt.Rows.Add(sv));

                        // The command always reports true with a null result; its sender is handed
                        // to StartManualDBSync, and the DataSet is the one built above.
                        BackgroundCommand bgCommand = (IBackgroundHandler sender, out object result, object[] args2) =>
                        {
                            result = null;

                            // GetValueOrDefault turns a missing Guid into the default Guid rather
                            // than throwing.
                            SaveDataModel.StartManualDBSync(sender, DataSource, ds, SimpleModel.Identifier.ObjectLinks[0],
                                SimpleModel.Identifier.Guid.GetValueOrDefault());

                            return true;
                        };

                        this.BeginBackgroundCommand("Синхронизация отчетов...",
                            BghInViewContextBuilder.FromBackgroundCommand(bgCommand).OnCompleted((sender, e) =>
                            {
                                // Disposing here and in OnFailed means the timer is released
                                // whichever way the run ends.
                                DisposeTimer(timer);
                                ChooseBox.Show("Синхронизация баз данных завершена", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                            }).OnProgress(OnProgress).OnFailed((sender, e) =>
                            {
                                DisposeTimer(timer);
                                DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при синхронизации баз данных", e);
                            }));
                    }
                    break;
            }

        }

    }
}
