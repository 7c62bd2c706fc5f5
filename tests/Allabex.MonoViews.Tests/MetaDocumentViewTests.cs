using System.Data;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 072's document views: the toolbar view of 065 embedded in a document view, and a document form
    // built from its control schemas with the grid showing the document's rows.
    public class MetaDocumentViewTests
    {
        private class TestContext : ApplicationContext
        {
        }

        // A document view with toolbars of its own, as the list and edit views have.
        private class ToolbarDocumentView : BaseDocumentView
        {
            private readonly ToolbarsManager m_manager = new ToolbarsManager();

            public override ToolbarsManager ToolbarsManager => m_manager;
        }

        // The toolbar view loads into its host, builds the document's toolbar under the object code, gives
        // its tools as a menu and passes a tool's click on to the document view with the tool's code.
        [Fact]
        public void ToolbarViewBuildsTheDocumentToolbarAndPassesClicks()
        {
            Application.Init();
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var save = new ToolbarNode { Code = "BUTTON_SAVE", Name = "Сохранить", NodeStyle = UINodeStyle.SimpleButton, PluginName = "Save" };
            tree.AddChild(save);
            tree.AddChild(new ToolbarNode { Code = "BUTTON_PRINT", Name = "Печать", NodeStyle = UINodeStyle.SimpleButton, PluginName = "Print" });
            var view = new ToolbarDocumentView { OutcomeInfo = new DocumentOutcomeInfo { ObjectCode = "DOC" } };
            var toolbarView = new ToolbarView();
            ToolbarEventArgs clicked = null;

            toolbarView.LoadView(new ToolbarViewState { ToolbarOutcome = new TreeOutcome<INavigationItem> { Tree = tree }, HostView = view, ObjectCode = "DOC" });
            view.Draw(new ToolbarViewState());
            view.ToolClick += (sender, e) => clicked = e;
            toolbarView.FireToolClick(save, false);

            Assert.Same(toolbarView, view.ToolbarView);
            Assert.True(view.ToolbarsManager.Toolbars.Exists("DOC"));
            Assert.Equal(new[] { "Сохранить", "Печать" }, toolbarView.GetMenuModel().Items.Select(l => l.Name).ToArray());
            Assert.Equal("BUTTON_SAVE", clicked.Code);
            Assert.Same(save, clicked.NavigationItem);
        }

        // A form from its layout: a label, a text box and a grid of the document's table; the grid shows
        // the table's rows and keys its columns by their schemas.
        [Fact]
        public void DocumentFormIsBuiltFromItsSchemasAndTheGridShowsTheRows()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var table = data.Tables.Add("ROWS");
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("QTY", typeof(int));
            table.Rows.Add("болт", 3);
            table.Rows.Add("гайка", 5);
            data.AcceptChanges();
            var schemas = new ControlSchemasDictionary
            {
                { "lbl", new ControlSchema2 { ObjectCode = "lbl", Type = ControlType.Label, Title = "Номер:" } },
                { "txt", new ControlSchema2 { ObjectCode = "txt", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "NUM" } },
                { "grid", new ControlSchema2 { ObjectCode = "grid", Type = ControlType.Grid, TableName = "ROWS" } },
                { "name", new ControlSchema2 { ObjectCode = "name", Type = ControlType.MapSimple, TableName = "ROWS", ColumnName = "NAME" } },
                { "qty", new ControlSchema2 { ObjectCode = "qty", Type = ControlType.MapSimple, TableName = "ROWS", ColumnName = "QTY" } },
            };
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = schemas },
            };

            var controls = new BaseDocumentView().CreateCollection(outcomeInfo, out _);
            var grid = (KSGrid2)controls.Cast<object>().Last();
            grid.BindData();

            Assert.Equal(new[] { typeof(KSLabel2), typeof(KSTextBox2), typeof(KSGrid2) }, controls.Cast<object>().Select(c => c.GetType()).ToArray());
            Assert.Equal("Номер", ((KSLabel2)controls.Cast<object>().First()).Text);
            Assert.Equal(2, grid.MonoGrid.Rows.Count);
            Assert.Equal(new[] { "NAME", "QTY" }, grid.GridColumnFields.Keys.OrderBy(k => k).ToArray());
            Assert.False(outcomeInfo.HasChanges);
        }

        // A list of documents: drawn with the view state's title behind its data source's name, it shows
        // the list's rows; a toolbar command acts on the document of the active row and the checked ones (the
        // close-code column).
        [Fact]
        public void DocumentListShowsItsRowsAndACommandTakesTheActiveDocument()
        {
            Application.Init();
            var rows = new DataTable("LIST");
            rows.Columns.Add("LINK", typeof(int));
            rows.Columns.Add("NAME", typeof(string));
            rows.Columns.Add("CHECKED", typeof(int));
            rows.Rows.Add(11, "Счёт 1", 1);
            rows.Rows.Add(12, "Счёт 2", 0);
            var data = new DataSet();
            data.Tables.Add(rows);
            var outcomeInfo = new DocumentListOutcomeInfo
            {
                Outcome = new DocumentListOutcome { Data = data },
                DataSource = new DataSource { Name = "Архив" },
                ObjectCode = "INVOICES",
                DocumentSchema = new DocumentSchemaOutcome2 { Title = "Счета" },
                DocumentSettings = new DocumentSettingsOutcome { CloseCode = "LINK" },
            };
            var view = new DocumentListView { OutcomeInfo = outcomeInfo };
            var toolbarView = new ToolbarView();
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var open = new ToolbarNode { Code = "BUTTON_OPEN", Name = "Открыть", NodeStyle = UINodeStyle.SimpleButton, PluginName = "Open" };
            tree.AddChild(open);
            ToolbarEventArgs clicked = null;

            toolbarView.LoadView(new ToolbarViewState { ToolbarOutcome = new TreeOutcome<INavigationItem> { Tree = tree }, HostView = view, ObjectCode = "INVOICES" });
            view.Draw(new Allabex.Meta.Views.ViewStates.DocumentListViewState { Title = "Мои счета" });
            view.ToolClick += (sender, e) => clicked = e;
            var grid = Flatten(view).OfType<Allabex.Core.MonoViews.Controls.KSDetailizedGrid>().Single().MonoGrid;
            grid.ActiveRow = grid.Rows[1];
            toolbarView.FireToolClick(open, false);

            Assert.Equal("[Архив] Мои счета", view.Text);
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("BUTTON_OPEN", clicked.Code);
            Assert.Equal("12", outcomeInfo.ActiveLink.Link);
            Assert.Equal(new[] { "11" }, outcomeInfo.CheckedLinks.Select(l => l.Link).ToArray());
        }

        private static System.Collections.Generic.IEnumerable<MonoControl> Flatten(MonoControl control)
        {
            return new[] { control }.Concat(control.Controls.Cast<MonoControl>().SelectMany(Flatten));
        }
    }
}
