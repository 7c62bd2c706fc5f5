/*
 * Diagram widget that reuses the HTML widget frame and fills it from a DataSet in
 * Content.WidgetContent. RefreshContent reads rows from the second table and takes the header
 * caption from the first. InitLoad and the close button hand off to the base Refresh and Close,
 * which raise the frame's events.
 */
using System;
using System.Data;
using System.Resources;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.GtkStyling;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.UI;
using System.IO.Compression;

namespace Allabex.Core.MonoViews.Controls.Desktop
{
    [Serializable]
    public partial class KSWidgetDiagram : KSWidgetHtml
    {
        public KSWidgetDiagram(DesktopNode node)
            : base(node)
        {
            // By now the base constructor has already run the overridden InitializeControl, so
            // only designer setup is left here.
            InitializeComponent();
            
        }

        /// <summary>
        /// The base constructor calls this virtually, so this override replaces the base
        /// close-button subscription rather than adding to it.
        /// </summary>
        protected override void InitializeControl()
        {
            btnClose.MouseClick += btnClose_MouseClick;
        }

        public override void RefreshContent()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            dt.Columns.Add("value", typeof(decimal));
            DataSet ds = (DataSet) Content.WidgetContent;
            if (ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    string str = string.Format("{0} {1} ({2} руб.)", row["code"], row["name"], row["summa"]);
                    // The default rounding is to even, so a summa of 12.345 becomes 12.34.
                    decimal val = Math.Round(Allabex.Core.Calculator.Utils.ConvertToDecimal(row["summa"]), 2);
                    dt.Rows.Add(str, val);
                }
            }
            // The header caption is taken only when the first table exists and has at least one
            // row.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                ultraLabel1.Text = ds.Tables[0].Rows[0]["wi_name"].ToString();
            dt.Rows.Add("QWSR name (125 руб.)", 2);
            dt.Rows.Add("АПУКП name (25 руб.)", 7);
            dt.Rows.Add("УКПУКП name (25 руб.)", 2);
            dt.Rows.Add("ЦКЦУК name (15 руб.)", 3);
            dt.Rows.Add("ЦУКЦУ name (15 руб.)", 5);
        }

        protected override void InitLoad()
        {
            Refresh(this);
        }

        private void btnClose_MouseClick(object sender, Allabex.Core.MonoControls.MonoMouseEventArgs e)
        {
            Close(this);
        }
    }
}
