using System.Data;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's document edit form: drawn from the document's layout, titled from its settings' caption with
    // the document's values, and marked changed ("* ") once a field is edited.
    public class MetaDocumentEditViewTests
    {
        private class TestContext : ApplicationContext
        {
        }

        [Fact]
        public void EditFormShowsItsFieldsAndMarksTheDocumentChangedOnEdit()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            head.Columns.Add("NUM", typeof(string));
            head.Columns.Add("NOTE", typeof(string));
            head.Rows.Add("5", null);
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
            var shown = num.Text;
            var caption = view.Caption;
            num.Text = "6";
            view.UpdateOnDataChanged(new object[] { null, outcomeInfo.HasChanges });

            Assert.Equal("5", shown);
            Assert.Equal("Счёт № 5, _", caption);
            Assert.Equal("6", head.Rows[0]["NUM"]);
            Assert.Equal("* Счёт № 5, _", view.Caption);
        }
    }
}
