/*
 * Two tests of forms that are drawn without a window. The first draws an edit form from a
 * one-field schema, reads the field and the caption, sets new text in the field and passes the
 * outcome's change flag to UpdateOnDataChanged. It then checks that the value reached the row and
 * that the caption gained its changed mark. The second round-trips a schedule through a data row
 * with the static PutScheduler and GetScheduler. It then runs the schedule form's non-public
 * OnLoad under a proxy connection and reads the form's name editor by reflection, restoring the
 * connection type in finally.
 */
using System.Data;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's document edit form and schedule form. The edit form is drawn from the document's layout, titled from its settings' caption with
    // the document's values, and marked changed ("* ") once a field is edited.
    public class MetaDocumentEditViewTests
    {
        /// <summary>
        /// An empty subclass that gives the tests a context to install when none is set yet.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        [Fact]
        public void EditFormShowsItsFieldsAndMarksTheDocumentChangedOnEdit()
        {
            Application.Init();
            // Keeps a context that is already installed and creates one only when Current is null.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            head.Columns.Add("NUM", typeof(string));
            head.Columns.Add("NOTE", typeof(string));
            // NOTE is null. The caption template shows it as "_", so the title "Счёт" plus "№
            // @NUM, @NOTE" gives "Счёт № 5, _".
            head.Rows.Add("5", null);
            // Committing the starting row leaves the edit below as the data set's only change.
            data.AcceptChanges();
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2
                {
                    ControlSchemas = new ControlSchemasDictionary
                    {
                        { "num", new ControlSchema2 { ObjectCode = "num", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "NUM" } },
                    },
                },
                DocumentSettings = new DocumentSettingsOutcome
                {
                    Title = "Счёт",
                    DocumentAttributes = new SerializableDictionary<string, string> { { "caption", "№ @NUM, @NOTE" } },
                },
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };

            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            var num = (KSTextBox2)view.GetControlByCode("num");
            // The value and the caption are captured before the edit, so the drawn state can be
            // compared with the state after it.
            var shown = num.Text;
            var caption = view.Caption;
            num.Text = "6";
            // The second argument is the outcome's change flag, read after the edit. Afterwards
            // the caption gains "* " but still reads 5, so this call does not reread the row's
            // values into the caption.
            view.UpdateOnDataChanged(new object[] { null, outcomeInfo.HasChanges });

            Assert.Equal("5", shown);
            Assert.Equal("Счёт № 5, _", caption);
            Assert.Equal("6", head.Rows[0]["NUM"]);
            Assert.Equal("* Счёт № 5, _", view.Caption);
        }

        // The schedule form: a schedule written to its row reads back the same (a continuous one through the
        // 99991231 end date); over a proxy connection the form keeps an existing schedule's name read-only.
        [Fact]
        public void SchedulerFormRoundTripsTheScheduleAndLocksItsNameOverAProxy()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var row = new DataTable();
            // Columns are added without a type, so they are strings, and every schedule field is
            // written to the row and read back as text.
            foreach (var column in new[] { "sched_name", "freq_type", "freq_subday_type", "freq_subday_interval", "freq_interval", "freq_recurrence_factor", "freq_relative_interval", "active_start_date", "active_start_time", "active_end_date", "active_end_time" })
                row.Columns.Add(column);
            // A null row gives a new schedule. The same 7 is passed to both GetScheduler calls.
            var schedule = Allabex.Meta.MonoViews.Forms.ServerJobSchedulerForm.GetScheduler(null, 7);
            schedule.Name = "Ночью";
            // The start carries seconds, 00:09:30, so the equality below holds only if the round
            // trip keeps the time to the second.
            schedule.StartDate = new System.DateTime(2026, 3, 1, 0, 9, 30);
            schedule.Continuity = true;
            Allabex.Meta.MonoViews.Forms.ServerJobSchedulerForm.PutScheduler(schedule, row.Rows.Add());
            var read = Allabex.Meta.MonoViews.Forms.ServerJobSchedulerForm.GetScheduler(row.Rows[0], 7);
            // ConnectionSettings belongs to the shared current context, so the type is saved here
            // and restored in finally for the tests that run after this one.
            var previous = ApplicationContext.Current.ConnectionSettings.DataSourceType;
            ApplicationContext.Current.ConnectionSettings.DataSourceType = Allabex.DbClient.DataSourceTypes.Proxy;
            // This schedule was read from a row and has a name. Its name editor must be read-only
            // over a proxy, while the edge-case test expects a schedule made from a null row to
            // stay editable.
            var form = new Allabex.Meta.MonoViews.Forms.ServerJobSchedulerForm(read);
            try
            {
                // OnLoad is non-public and the form is never shown, so reflection runs it while
                // the proxy setting is in force.
                typeof(MonoForm).GetMethod("OnLoad", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { System.EventArgs.Empty });
            }
            finally
            {
                // Restores the connection type even when OnLoad throws.
                ApplicationContext.Current.ConnectionSettings.DataSourceType = previous;
            }
            var name = (MonoTextEditor)typeof(Allabex.Meta.MonoViews.Forms.ServerJobSchedulerForm).GetField("uteName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

            Assert.Equal("Ночью", read.Name);
            Assert.Equal(schedule.StartDate, read.StartDate);
            Assert.True(read.Continuity);
            Assert.Equal("Ночью", name.Text);
            Assert.True(name.ReadOnly);
        }
    }
}
