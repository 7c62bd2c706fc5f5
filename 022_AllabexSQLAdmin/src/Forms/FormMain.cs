/*
 * Main window of the admin tool. On load it shows a login dialog, then titles the window by server
 * type and builds one root navigator node (SQL Server or Analysis Services) in the tree.
 * Activation in the tree, the summary list and the property grid is routed to
 * NavigatorManager.SelectNode, and right-clicks first move the selection under the pointer so the
 * shared context menu acts on that item. Menu commands run plugins with the node and navigator as
 * parameters. A one-second timer counts elapsed seconds into the status bar between TimerStart and
 * TimerStop.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using Allabex.SQLAdmin.Share;
using Allabex.SQLAdmin.Connection;
using Allabex.SQLAdmin.Configuration;
using Microsoft.AnalysisServices;
namespace Allabex.SQLAdmin.Forms
{
    public partial class FormMain : Form
    {

        /// <summary>
        /// Query windows registered through AddQueryForm, so CloseQueryForms can close them
        /// together.
        /// </summary>
        ArrayList QueryForms = new ArrayList();

        /// <summary>
        /// Created anew on each successful Login, together with a fresh root node.
        /// </summary>
        private NavigatorManager Navigator;

        Timer timer = new Timer();

        /// <summary>
        /// Seconds since the last TimerStart, shown in the status bar on each tick.
        /// </summary>
        int TimerCounter; 

        public FormMain()
        {
            InitializeComponent();


            
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Login runs before the timer is set up; a cancelled dialog closes this form.
            Login();

            timer = new Timer();
            // 1000 ms, so each Tick adds exactly one second to TimerCounter; the timer only runs
            // after TimerStart.
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);

        }

        void timer_Tick(object sender, EventArgs e)
        {
            TimerCounter++;
            this.StatusBar.Text = string.Format("Выполняется запрос: {0} сек.", TimerCounter);
        }

        public void TimerStart()
        {
            // Reset before starting, so the first tick shows 1 second.
            this.TimerCounter = 0;
            this.timer.Start();
        }

        public void TimerStop()
        {
            this.timer.Stop();
            // Clearing removes the last elapsed-time message once the query ends.
            this.StatusBar.Text = "";        
        }


        public void AddQueryForm(FormSQLQuery form)
        {

            QueryForms.Add(form);
        }

        public void CloseQueryForms()
        {
            foreach (FormSQLQuery item in QueryForms)
            {
                item.Close();
            }

            // Emptied after closing so a later call does not close the same forms again.
            QueryForms.Clear();
        }


        public DialogResult Login()
        {
            FormLogin login = new FormLogin();
            // Any result other than OK closes the main form and returns Cancel without building a
            // tree.
            if (login.ShowDialog() != DialogResult.OK)
            {
                this.Close();
                return DialogResult.Cancel;
            }

            if (ConnectionParams.ServerType == ServerType.Sql)
            {
                this.Text = "<APPTITLE>: " + ConnectionParams.ServerName + " (SQL Server)";
            }
            else
            {
                this.Text = "<APPTITLE>: " + ConnectionParams.ServerName + " (Analysis Server)";
            }



            Functions.FormInit(this);

            Navigator = new NavigatorManager(this, this.utTree, msMainMenu);
            NavigatorItem newnode;

            if (ConnectionParams.ServerType==ServerType.Sql)
            {
                newnode = Navigator.CreateNodeByType("SQLServer");
                newnode.SetProperties(DbServerService.GetServerProperties());
            }
            else
            {
                newnode = Navigator.CreateNodeByType("SSAS");
                newnode.SetProperties(SSAService.GetServerProperties());
            }

            // Clearing first leaves the new server node as the only root, so Nodes[0] below is
            // that node.
            this.utTree.Nodes.Clear();
            this.utTree.Nodes.Add(newnode);
            this.utTree.ActiveNode = newnode;
            this.utTree.ActiveNode.Selected = true;

            this.utTree.Nodes[0].Expanded = true;

            // A server node with exactly one child gets that child expanded as well; with zero or
            // several children only the root opens.
            if (this.utTree.Nodes[0].Nodes.Count==1)
            {
                this.utTree.Nodes[0].Nodes[0].Expanded = true;
            }

          return DialogResult.OK;

        }

  


        private void utTree_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {

            // One child with empty text is treated as the not-yet-loaded marker, so LoadSubNodes
            // runs only then; a node with two children, or one named child, expands without
            // loading.
            if (e.TreeNode.Nodes.Count == 1 && e.TreeNode.Nodes[0].Text == "")
            {
                this.Navigator.LoadSubNodes((NavigatorItem)e.TreeNode);
            }
        }

        public void cmdMenuItem_Click(object sender, EventArgs e)
        {

            CommandMenuItem menu = (CommandMenuItem)sender;
 
            

            Hashtable parameters = new Hashtable();

            // The plugin gets the clicked node under "NODE" and the navigator under "NAVIGATOR".
            parameters.Add("NODE", menu.Node);
            parameters.Add("NAVIGATOR", Navigator);

            Functions.ExecutePlugin(menu.Command, parameters);

            
        }

        private void utTree_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The as-cast yields null over empty space or a non-NavigatorItem node, which
                // leaves the selection unchanged.
                NavigatorItem node = this.utTree.GetNodeFromPoint(new Point(e.X, e.Y))  as NavigatorItem;

                if (node != null)
                {

                    // Clearing first keeps only the right-clicked node selected for the context
                    // menu.
                    this.utTree.SelectedNodes.Clear();
                    this.utTree.ActiveNode = node;
                    this.utTree.ActiveNode.Selected = true;
                }                   
               

            }
        }

        private void ulvSummaryView_MouseDown(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Right)
            {
                UltraListViewItem item = ulvSummaryView.ItemFromPoint(new Point(e.X, e.Y));

                if (item != null)
                {

                    this.ulvSummaryView.SelectedItems.Clear();                    
                    this.ulvSummaryView.ActiveItem = item;
                    this.ulvSummaryView.SelectedItems.Add(item);    

                }


            }
        }

        

        private void ugProperties_MouseDown(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Right)
            {

                // Focus comes first so the row activation below passes the Focused check in
                // ugProperties_AfterRowActivate and reaches the navigator.
                this.ugProperties.Focus();
                // Walks from the deepest element under the pointer up to the root, making any row
                // found on the way the active row.
                UIElement myElement = this.ugProperties.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                while (myElement.Parent != null)
                {

                    if (myElement.SelectableItem is UltraGridRow)
                    {
                        this.ugProperties.ActiveRow = (UltraGridRow)myElement.SelectableItem;
                    }
                    myElement = myElement.Parent;
                }

               
            }

        }

        private void utTree_Enter(object sender, EventArgs e)
        {

            // Entering the tree makes its active node current again through SelectNode.
            if (this.utTree.ActiveNode != null)
                this.Navigator.SelectNode((NavigatorItem)this.utTree.ActiveNode);
        }

        private void ulvSummaryView_ItemActivated(object sender, ItemActivatedEventArgs e)
        {
            if (e.Item!=null)
            {
                  // Only items whose Tag holds a NavigatorItem cause navigation.
                  if (e.Item.Tag is NavigatorItem) 
                      this.Navigator.SelectNode((NavigatorItem)e.Item.Tag);
                
                
            }
        }

        private void utTree_AfterActivate(object sender, NodeEventArgs e)
        {
            this.Navigator.SelectNode((NavigatorItem)e.TreeNode);
        }

        private void ugProperties_AfterRowActivate(object sender, EventArgs e)
        {

            // Row activations while the grid lacks focus do not trigger navigation.
            if (this.ugProperties.Focused)
            {
                this.Navigator.SelectNode((NavigatorItem)this.ugProperties.ActiveRow.Tag);
            }
        }

        private void ugProperties_Enter(object sender, EventArgs e)
        {
            if (this.ugProperties.ActiveRow != null)
                this.Navigator.SelectNode((NavigatorItem)this.ugProperties.ActiveRow.Tag);
        }

        private void ugProperties_DoubleClick(object sender, EventArgs e)
        {
            // The double-click is handled by the navigator.
            this.Navigator.ugProperties_MouseDoubleClick (sender, (MouseEventArgs)e);
        }





    }
}
