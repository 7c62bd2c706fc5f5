/*
 * Renders the user card from a hand-built two-table DataSet and reads its private editors and
 * grids back by reflection. The first table supplies the correspondent row, the second the
 * document counts by status. The signed-in user name comes from the static platform config, which
 * the test replaces inside try and restores in finally, so later tests see the previous value.
 * Draw(null) fills the controls, and the view is disposed before the config is put back.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Grid;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    public class UserInfoViewTests
    {
        /// <summary>
        /// Returns a non-public instance field of the view by name; a wrong name makes GetField
        /// return null and the call throw.
        /// </summary>
        private static T Field<T>(object view, string name)
        {
            return (T)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        // The user card shows the signed-in user, the user's correspondent (when the first table has one) with only
        // its name and accounts listed, and the documents by status.
        [Fact]
        public void UserCardShowsTheCorrespondentAndTheDocumentsByStatus()
        {
            Application.Init();
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            var data = new DataSet();
            var info = data.Tables.Add();
            // Columns are added untyped, so all four hold strings; the grid is later expected to
            // show only CORR_N and CACCOUNT, so CCORR and LINK must come out hidden.
            foreach (var column in new[] { "CORR_N", "CCORR", "CACCOUNT", "LINK" })
                info.Columns.Add(column);
            info.Rows.Add("Bank", "044", "40702", "7");
            var docs = data.Tables.Add();
            docs.Columns.Add("MSG");
            // Count is typed int; the view is expected to caption this grid column «Количество»,
            // while MSG keeps whatever caption it gets.
            docs.Columns.Add("Count", typeof(int));
            docs.Rows.Add("New", 3);
            try
            {
                // The user name set here is the value the user editor must show after Draw.
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection { UserName = "ivanov" };
                using (var view = new UserInfoView { OutcomeInfo = new DocumentOutcomeInfo { Outcome = new UserInfoOutcome { Data = data } } })
                {
                    view.Draw(null);
                    Assert.Equal("ivanov", Field<MonoTextEditor>(view, "uteUser").Text);
                    Assert.Equal("Bank", Field<MonoTextEditor>(view, "uteCorrName").Text);
                    Assert.Equal("044", Field<MonoTextEditor>(view, "uteCorr").Text);
                    Assert.Equal(new[] { "CORR_N", "CACCOUNT" }, Field<MonoGridControl>(view, "gridInfo").Columns.Cast<MonoGridColumn>().Where(c => !c.Hidden).Select(c => c.Key));
                    Assert.Equal("Количество", Field<MonoGridControl>(view, "gridDocs").Columns.Cast<MonoGridColumn>().Single(c => c.Key == "Count").Header.Caption);
                }
            }
            finally
            {
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
            }
        }
    }
}
