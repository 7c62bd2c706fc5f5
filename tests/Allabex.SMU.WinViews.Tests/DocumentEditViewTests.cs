using System.Data;
using System.Linq;
using Allabex.Core.DomainObjects;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.KSControls;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.WinViews.Extensions;
using Allabex.SMU.WinViews.Utils;
using Xunit;

namespace Allabex.SMU.WinViews.Tests
{
    public class DocumentEditViewTests
    {
        // A document form with a tab control holding a text box, drawn with the document's data: the
        // form's controls are found through its linear collection, and the search stops at a match.
        [Fact]
        public void FindsControlsOfDrawnDocumentForm()
        {
            var data = new DataSet();
            var table = data.Tables.Add("DOC");
            table.Columns.Add("NAME");
            table.Rows.Add("Smith");
            var textBox = new KSTextBox2 { Schema = new ControlSchema2 { ObjectCode = "Name", TableName = "DOC", ColumnName = "NAME" } };
            var tabs = new KSTabControl { Schema = new ControlSchema2 { ObjectCode = "Tabs" } };
            tabs.KSControls.Add(textBox);
            using (var view = new DocumentEditView())
            {
                view.OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data } };
                view.KSControls.Add(tabs);
                view.Draw(null);

                var controls = view.GetKSLinearControlsCollection();
                Assert.Equal(2, controls.Count);
                var found = (KSTextBox2)controls.FindKSControl(control => control is KSTextBox2);
                Assert.Same(textBox, found);
                Assert.Equal("Smith", found.Text);
                // From the top controls the search descends into the tab control to find the box, but
                // stops at a match: when the tab control matches, the box under it is not returned.
                Assert.Same(textBox, view.KSControls.FindKSControl(control => control is KSTextBox2));
                Assert.Equal(new IKSControl[] { tabs }, view.KSControls.FindKSControls(control => true).ToArray());
            }
        }
    }
}
