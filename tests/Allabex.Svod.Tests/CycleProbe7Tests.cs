using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>Jobs of 031's screens no other test ran: the pick of a column of a universal dictionary in the table designer (a picker of the older kind).</summary>
    [Collection("CycleChooseBox")]
    public class CycleProbe7Tests(SvodDatabase db) : CycleScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task TableDesigner_ThePickOfAGroupColumnListsTheColumnsOfTheDictionary()
        {
            await LoadAsync("base_dictionary.sql", "unidict.sql");
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction = 4951; insert into dbo.unidict (link_diction, code, name) values (4951, 'ZZ_OKEI', 'ОКЕИ');
                insert into dbo.unidict_col (link_diction, code, name, ord) values (4951, 'NAME', 'Наименование', 2), (4951, 'CODE', 'Код', 1)");
            SynchronizationContext.SetSynchronizationContext(null);
            var designer = DomainProvider.ResolvePresenter<ReportTableStructPresenter>(m_db.DataSource, new ReportTableStructIdentifier { FormLink = 31, TableLink = 3101 });
            designer.Open(CycleView.Create<IReportTableStructView>(out _), new ReportTableStructModel(new ReportTableStructIdentifier()) { DataSource = m_db.DataSource }, null);

            Core.Views.ViewProvider.RegisterView(CycleView.Create<IUniDictColumnSelectView>(out var calls));

            designer.OnValuesSelecting(new SelectingViewEventArgs("GROUP_COLUMN", null));
            var info = new UniDictColumnSelectInfo();
            calls.Raise("LoadDictionaryColumns", new LoadDictionaryColumnsEventArgs { OutcomeInfo = info, DictionLink = 4951 });

            Assert.Empty(m_box.Shown);
            Assert.Equal(4951, Assert.Single(calls.Calls, c => c.Name == "AfterLoadDictionaryColumns").Args[0]);
            Assert.Equal(new[] { "CODE", "NAME" }, info.Columns[4951].Rows.Cast<DataRow>().Select(r => (string)r["code"]));
        }
    }
}
