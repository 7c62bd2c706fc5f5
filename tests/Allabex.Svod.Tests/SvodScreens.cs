using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The set-up the screen tests share: the database of the class, the loader of 031's scripts, the questions of the
    /// user answered by a <see cref="Box"/> (ChooseBox is one for the application), the host's extender that keeps the
    /// presenters the commands open, and the desktop client's context a saved report's table is opened in; what a class
    /// sets is set back when it is done.
    /// </summary>
    public abstract class SvodScreens : IClassFixture<SvodDatabase>, IDisposable
    {
        protected readonly SvodDatabase m_db;
        /// <summary>The questions asked (null where the class leaves ChooseBox to take the default button).</summary>
        protected readonly Box m_box;
        /// <summary>The presenters opened while the host's extender keeps them.</summary>
        protected readonly List<SimplePresenter> m_opened = new();
        readonly bool m_keepsOpened;
        readonly SvodCurrentUser m_user = SvodApplication.CurrentUser;
        readonly Allabex.Core.ApplicationContext m_context = Allabex.Core.ApplicationContext.Current;

        protected SvodScreens(SvodDatabase db, bool answers = true, bool keepsOpened = false)
        {
            m_db = db;
            if (answers)
            {
                m_box = new Box();
                ChooseBox.Init(m_box);
            }
            m_keepsOpened = keepsOpened;
            // the host's extender: the presenters the commands open are kept, not shown
            if (keepsOpened)
                DomainProvider.RegisterSimplePresenterExtender(presenter => new Opening(presenter, m_opened));
        }

        public void Dispose()
        {
            SvodApplication.CurrentUser = m_user;
            Allabex.Core.ApplicationContext.Current = m_context;
            if (m_keepsOpened)
                DomainProvider.RegisterSimplePresenterExtender(null);
            if (m_box != null)
                ChooseBox.Init(null);
        }

        /// <summary>Answers every question with the button <see cref="Answer"/> (1: the first) and keeps the texts.</summary>
        protected sealed class Box : IChooseBox
        {
            public int Answer = 1;
            public readonly List<(string Caption, string Text)> Shown = new();
            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons) => Show(text, caption, icon, "", 1);
            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton) { Shown.Add((caption, text)); return Answer; }
        }

        sealed class Opening : ISimplePresenterExtender
        {
            readonly SimplePresenter m_presenter;
            readonly List<SimplePresenter> m_opened;

            public Opening(SimplePresenter presenter, List<SimplePresenter> opened)
            {
                m_presenter = presenter;
                m_opened = opened;
            }

            public void BeginOpen() => m_opened.Add(m_presenter);
        }

        /// <summary>The desktop client the table screen runs in (the table looks its report screen up there; a host sets it).</summary>
        protected sealed class ClientContext : Allabex.Core.ApplicationContext
        {
            public override Allabex.Core.ApplicationType ApplicationType => Allabex.Core.ApplicationType.Windows;
        }

        /// <summary>
        /// The table 71 of the saved form 9012 (task 901) open on its screen in the desktop client, with the report screen's
        /// model, the table's description, its columns and its rows as the report screen hands them to it.
        /// </summary>
        protected ReportTablePresenter2 OpenReportTable(ReportModel2 report, TableDescriptionCollection.TableDescription description, List<ColumnDescription> columns,
            DataTable rows, out ReportTableModel2 model, out RecordingView calls)
        {
            SynchronizationContext.SetSynchronizationContext(null);
            Allabex.Core.ApplicationContext.Current = new ClientContext();
            var identifier = new ReportTableIdentifier2 { SavedFormLink = 9012, TableLink = 71 };
            model = new ReportTableModel2(identifier)
            {
                DataSource = m_db.DataSource,
                ReportTask = new ReportTask { TaskLink = 901, FormCode = "F0503117" },
                SavedForm = new Allabex.Svod.DomainObjects.MetaData.SavedForm { LinkSavedForm = 9012, LinkTask = 901 },
                ReportModel = report,
                TableDescription = description,
                Columns = columns,
                ReportEditTable = rows
            };
            var presenter = DomainProvider.ResolvePresenter<ReportTablePresenter2>(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<IReportTableView2>(out calls), model, null);
            return presenter;
        }

        /// <summary>Runs the scripts copied beside the tests (031/sql, 045/sql) in the class's database.</summary>
        protected async Task LoadAsync(params string[] scripts)
        {
            foreach (var script in scripts)
                await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, script)));
        }
    }
}
