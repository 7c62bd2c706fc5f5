/*
 * Exercises several budget forms without showing them. Each test builds the outcome the form is
 * drawn from and subscribes to the form's outgoing event. It then drives the form with a button's
 * PerformClick or by invoking its private toolbar handler through reflection. The event args
 * captured in a local show which plugin name and data the form asks its host for. The Field helper
 * at the end reads the private controls the tests type into or click.
 */
using System.Reflection;
using Allabex.Budget.DomainObjects.Items;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.Views.Events;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's document forms: the tree of a document's relations and the budget account form.
    public class BudgetDocumentViewsTests
    {
        /// <summary>
        /// A subclass that reaches the toolbar manager field from inside and fires the private
        /// tool-click handler as if the toolbar had been clicked.
        /// </summary>
        private class RelationView : DocumentRelationView
        {
            public void Click(string key)
            {
                // The handler is declared on DocumentRelationView, so the lookup uses that type
                // rather than the subclass.
                typeof(DocumentRelationView).GetMethod("ultraToolbarsManager_ToolClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(this, new object[] { ultraToolbarsManager, new ToolClickEventArgs(ultraToolbarsManager.Tools[key]) });
            }
        }

        // The relations tree is drawn with the opened document active (its name in the title); "edit" opens
        // the active document with its object code and link.
        [Fact]
        public void RelationTreeActivatesTheOpenedDocumentAndEditOpensIt()
        {
            Application.Init();
            var outcome = new NavigationTreeOutcome();
            var invoice = outcome.Tree.AddChild(new DocumentRelationItem { Code = "INVOICE", Name = "Счёт 5", Link = "1", DocLink = "5" });
            // The payment is a child of the invoice. Its DocLink 7 is the one the identifier
            // names, so the payment, not the root, becomes active.
            invoice.AddChild(new DocumentRelationItem { Code = "PAYMENT", Name = "Платёж 7", Link = "2", DocLink = "7" });
            var view = new RelationView
            {
                OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = outcome, OutcomeIdentifier = new DocumentRelationIdentifier { Link = "7" } },
            };
            ToolbarEventArgs clicked = null;
            view.ToolClick += (sender, e) => clicked = e;

            // Draw is given no view state here.
            view.Draw(null);
            view.Click("btnEdit");

            Assert.EndsWith(" - Платёж 7", view.Text);
            // IsType also fails the test when no event was raised, because clicked then stays
            // null.
            var args = Assert.IsType<DocumentRelationEventArgs>(clicked);
            Assert.Equal("Meta.Document.Edit", args.PluginName);
            Assert.Equal("PAYMENT", args.ObjectCode);
            // DocLink carries the document's own 7, not the tree item's Link 2.
            Assert.Equal("7", args.DocLink);
        }

        // The account typed in goes into the document's row; OK (the fields checked) hands the account on.
        [Fact]
        public void BudgetAccountFormWritesTheAccountAndOkHandsItOn()
        {
            Application.Init();
            var data = new System.Data.DataSet();
            var account = data.Tables.Add("ACCOUNT");
            foreach (var column in new[] { "cbaccount", "csumkind" })
                account.Columns.Add(column);
            // One empty row per table for the form to bind to and write into.
            account.Rows.Add("", "");
            var corr = data.Tables.Add("CORR");
            foreach (var column in new[] { "cbcorr", "bcorr_bname", "bcorr_name" })
                corr.Columns.Add(column);
            corr.Rows.Add("", "", "");
            var view = new BudgetAccountView
            {
                OutcomeInfo = new Allabex.Meta.Views.Objects.DocumentEditOutcomeInfo { Outcome = new Allabex.Core.DomainObjects.DocumentEditOutcome { Data = data } },
            };
            Allabex.Core.DomainModels.IOutcomeInfo handed = null;
            view.SetBudgetAccount += (sender, e) => handed = e.OutcomeInfo;

            view.Draw(null);
            // The title is read right after Draw, before anything is typed.
            var title = view.Text;
            // Typing only sets the control's text. The assertion below checks that it reached the
            // ACCOUNT row.
            Field<Allabex.Meta.MonoViews.KSControls.KSTextBox2>(view, "uteCbaccount").Text = "40101";
            Field<MonoButton>(view, "utbOK").PerformClick();

            Assert.Equal("Счет бюджета", title);
            Assert.Equal("40101", account.Rows[0]["cbaccount"]);
            // The event hands on the view's own OutcomeInfo instance.
            Assert.Same(view.OutcomeInfo, handed);
        }

        // The selections list is titled by its kind; "users" on the active selection asks for its users' access
        // with the selection's number and name.
        [Fact]
        public void CorrSelectionsAskForTheUsersOfTheActiveSelection()
        {
            Application.Init();
            var rows = new System.Data.DataTable("SEL");
            rows.Columns.Add("NUM", typeof(int));
            rows.Columns.Add("CNOTE", typeof(string));
            rows.Columns.Add("ROWCNT", typeof(int));
            rows.Rows.Add(3, "Банки", 2);
            // Row 4 is the one made active, so its NUM and CNOTE go out, not row 3's.
            rows.Rows.Add(4, "Фонды", 0);
            var view = new CorrSelectionsView
            {
                OutcomeInfo = new Allabex.Budget.Views.Objects.CorrSelectionsInfo { OutcomeIdentifier = new CorrSelectionsIdentifier { IsAccounts = true } },
            };
            Allabex.Budget.Views.Events.CorrSelectionsEventArgs asked = null;
            view.UsersAccessCall += (sender, e) => asked = e;

            view.Draw(null);
            var grid = Field<Allabex.Core.MonoViews.Controls.KSCtrlGrid2>(view, "ksCtrlGrid1").MonoGrid;
            // The rows are bound straight to the grid after Draw, not through an outcome.
            grid.DataSource = rows;
            grid.ActiveRow = grid.Rows[1];
            var toolbars = Field<ToolbarsManager>(view, "ultraToolbarsManager1");
            // OnToolClick is invoked as the toolbar would call it, with the btnUsers tool.
            typeof(CorrSelectionsView).GetMethod("OnToolClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { toolbars, new ToolClickEventArgs(toolbars.Tools["btnUsers"]) });

            // IsAccounts set to true gives the correspondent accounts' title.
            Assert.Equal("Настройка отборов счетов корреспондентов", view.Caption);
            Assert.Equal(4, asked.Num);
            Assert.Equal("Фонды", asked.Name);
        }

        // OK on the bases form asks the host to save the bases before the form closes.
        [Fact]
        public void BasisFormOkAsksToSave()
        {
            Application.Init();
            // The form is neither given an outcome nor drawn; the test only clicks OK.
            var view = new BasisView();
            ToolbarEventArgs clicked = null;
            view.ToolClick += (sender, e) => clicked = e;

            // Enabled is set before the click, so the test does not depend on the button's initial
            // state.
            Field<MonoButton>(view, "utbOK").Enabled = true;
            Field<MonoButton>(view, "utbOK").PerformClick();

            Assert.Equal("Budget.Basis.Save", clicked.PluginName);
        }

        // OK on the automatic operations form hands on the checked rows (new operation, document link) and
        // asks for the operations to be set.
        [Fact]
        public void AutoSetOperationOkHandsOnTheCheckedRows()
        {
            Application.Init();
            var data = new System.Data.DataSet();
            var rows = data.Tables.Add("OPER");
            rows.Columns.Add("CHECKED", typeof(int));
            rows.Columns.Add("OPER_NEW", typeof(string));
            rows.Columns.Add("LINK", typeof(int));
            // CHECKED 1 marks a row to hand on; the row with 0 must be left out.
            rows.Rows.Add(1, "A7", 12);
            rows.Rows.Add(0, "B1", 13);
            var identifier = new AutoSetOperationIdentifier();
            var view = new AutoSetOperationView
            {
                OutcomeInfo = new Allabex.Meta.Views.Objects.DocumentEditOutcomeInfo { Outcome = new Allabex.Core.DomainObjects.DocumentEditOutcome { Data = data }, OutcomeIdentifier = identifier },
            };
            ToolbarEventArgs clicked = null;
            view.ToolClick += (sender, e) => clicked = e;

            view.Draw(null);
            Field<MonoButton>(view, "utbOK").PerformClick();

            // Each checked row becomes a pair of strings, OPER_NEW and then LINK: "A7" and "12".
            // The unchecked B1/13 row is absent.
            Assert.Equal(new[] { new[] { "A7", "12" } }, identifier.CheckedValues);
            // The plugin name is compared exactly as it is spelled.
            Assert.Equal("Budget.Document.SetOpearation", clicked.PluginName);
        }

        // The operations tree shows the document's operations; "edit" opens the active one's document.
        [Fact]
        public void OperationTreeEditOpensTheActiveOperationsDocument()
        {
            Application.Init();
            var outcome = new NavigationTreeOutcome();
            var operation = new NavigationItem { Code = "OPER", Name = "Операция 1", Link = "1", SelfLink = "33" };
            outcome.Tree.AddChild(operation);
            var outcomeInfo = new BaseViewableOutcomeInfo { Outcome = outcome };
            var view = new OperationTreeView { OutcomeInfo = outcomeInfo };
            ToolbarEventArgs clicked = null;
            view.ToolClick += (sender, e) => clicked = e;

            view.Draw(null);
            var tree = Field<Allabex.Core.MonoControls.MonoWinTree.MonoTree>(view, "ultraOperationTree");
            // The only node is made active, since Edit acts on the active node.
            tree.ActiveNode = tree.Nodes[0];
            var toolbars = Field<ToolbarsManager>(view, "ultraToolbarsManager");
            typeof(OperationTreeView).GetMethod("ultraToolbarsManager_ToolClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { toolbars, new ToolClickEventArgs(toolbars.Tools["btnEdit"]) });

            Assert.Equal("Meta.Document.Edit", clicked.PluginName);
            // Same rather than Equal: the args carry the tree's own item object and outcome info.
            Assert.Same(operation, clicked.NavigationItem);
            Assert.Same(outcomeInfo, clicked.OutcomeInfo);
        }

        /// <summary>
        /// Generic reflection reader that looks the field up on the view's runtime type. Private
        /// fields declared only on a base type are not found this way.
        /// </summary>
        private static T Field<T>(object view, string name)
        {
            return (T)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }
    }
}
