/*
 * Builds a user control with a main grid on top and a collapsible detail area below, inside a
 * horizontal split container. The detail area is an expander that holds a MonoDetalizedGrid, which
 * is constructed with the main grid. DataBind sets the data source on the main grid, calls
 * SetValues, and then asks the main grid to configure its columns from the schema and the optional
 * attribute sets. When the expander is activated, the height of the lower panel is saved and
 * shrunk to 20 on collapse, and restored on expand. IsColorable passes straight through to the
 * main grid.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.Views.Controls;
using System;
using Allabex.DbClient.DataSchema;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Allabex.Core.MonoViews.Controls
{
    /// <summary>
    /// Детализированный грид для Allabex
    /// </summary>
    public class KSDetailizedGrid : MonoUserControl, IProfileControl
    {
        #region Ctor

        /// <summary>
        /// Конструктор.
        /// </summary>
        public KSDetailizedGrid()
        {
            // MonoGrid and IsColorable dereference ctrlUltraGrid, so they only work after
            // InitializeComponent has created it.
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Грид.
        /// </summary>
        public MonoGridControl MonoGrid
        {
            get
            {
                // The grid inside ctrlUltraGrid.
                return this.ctrlUltraGrid.MonoGrid;
            }
        }

        #region Color

        /// <summary>
        /// Признак раскрашиваемого грида.
        /// </summary>
        [Description("Раскрашиваемый грид"), DefaultValue(false)]
        public bool IsColorable
        {
            get
            {
                return this.ctrlUltraGrid.IsColorable;
            }
            set
            {
                this.ctrlUltraGrid.IsColorable = value;
            }
        }

        #endregion

        #region IProfileControl
        /// <summary>
        /// Признак разрешения использования профилей
        /// </summary>
        bool ignoreProfile;

        /// <summary>
        /// Указывает, разрешить ли использование профилей
        /// </summary>
        public bool ProfileEnabled
        {
            get { return ignoreProfile; }
            // The flag is stored as given. The inner grid's own ProfileEnabled is set to false
            // separately in InitializeComponent and is not tied to this value.
            set { ignoreProfile = value; }
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Инициализировать грид.
        /// </summary>
        /// <param name="dataSource">Источник данных.</param>
        /// <param name="dataSchema">Схема данных.</param>
        public void DataBind(object dataSource, TableSchemaCollection dataSchema)
        {
            // Passes null for both attribute sets, so ConfigureColumns receives only the schema.
            this.DataBind(dataSource, dataSchema, null, null);
        }

        /// <summary>
        /// Инициализировать грид.
        /// </summary>
        /// <param name="dataSource">Источник данных.</param>
        /// <param name="dataSchema">Схема данных.</param>
        /// <param name="gridAttributes">Атрибуты грида.</param>
        /// <param name="columnsAttributes">Атрибуты полей.</param>
        public void DataBind(object dataSource, TableSchemaCollection dataSchema, SerializableDictionary<string, string> gridAttributes, Dictionary<string, SerializableDictionary<string, string>> columnsAttributes)
        {
            // The data source is bound before ConfigureColumns runs, so column settings are
            // applied to a grid that already has its data.
            this.MonoGrid.DataSource = dataSource;
            this.SetValues();
            this.ctrlUltraGrid.ConfigureColumns(dataSchema, gridAttributes, columnsAttributes);
        }

        #region SetValues
        private void SetValues()
        {
        }
        #endregion

        #region Profile
        /// <summary>
        /// Загрузка фофиля.
        /// </summary>
        public void LoadProfile()
        {
        }

        /// <summary>
        /// Запись фофиля.
        /// </summary>
        public void SaveProfile()
        {
        }

        /// <summary>
        /// Очистка профиля
        /// </summary>
        public void ClearProfile()
        {
        }
        #endregion

        #region Методы Експандера
        /// <summary>
        /// Handles both directions of the expander toggle, keeping the lower panel's last open
        /// height in m_detalizedContainerHeight. Example: the user drags the panel to 180 and
        /// collapses it; 180 is saved and the panel drops to 20. On the next expand it goes back to
        /// 180. A saved height of 0 leaves the panel height unchanged.
        /// </summary>
        private void ExpanderActivated(object sender, EventArgs e)
        {
            if (this.expander.Expanded)
            {
                if (this.m_detalizedContainerHeight != 0)
                    this.splitContainer.Panel2.Height = this.m_detalizedContainerHeight;
            }
            else
            {
                this.m_detalizedContainerHeight = this.splitContainer.Panel2.Height;
                // This is the same 20 that InitializeComponent uses as the starting height of
                // Panel2.
                this.splitContainer.Panel2.Height = 20;
            }
        }
        #endregion

        #endregion

        #region Forms Designer

        private MonoSplitContainer splitContainer;
        private MonoDetalizedGrid ultraGridDetails;
        private KSCtrlGrid2 ctrlUltraGrid;
        private MonoExpander expander;
        /// <summary>
        /// Starts at 100. Panel2 begins at 20, so the first expand, with no collapse before it,
        /// opens the panel to 100.
        /// </summary>
        private int m_detalizedContainerHeight = 100;

        /// <summary>
        /// ultraGridDetails must be created after ctrlUltraGrid because its constructor takes the
        /// main grid. Panel1 holds the main grid, Panel2 holds the expander with the detail grid,
        /// and Panel2 starts collapsed at 20.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer = new MonoSplitContainer();
            this.ctrlUltraGrid = new KSCtrlGrid2();
            this.ultraGridDetails = new MonoDetalizedGrid(this.ctrlUltraGrid);
            this.expander = new MonoExpander("Детализация");
            // 
            // ctrlUltraGrid
            // 
            this.ctrlUltraGrid.Dock = MonoDockStyle.Fill;
            this.ctrlUltraGrid.EnabledGroup = false;
            this.ctrlUltraGrid.Location = new System.Drawing.Point(0, 0);
            this.ctrlUltraGrid.Name = "ctrlUltraGrid";
            this.ctrlUltraGrid.ProfileEnabled = false;
            this.ctrlUltraGrid.ProfileKey = null;
            this.ctrlUltraGrid.TabIndex = 0;
            this.ctrlUltraGrid.Visible = true;
            // 
            // ultraGridDetails
            // 
            this.ultraGridDetails.Dock = MonoDockStyle.Fill;
            this.ultraGridDetails.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(204)));
            this.ultraGridDetails.Location = new System.Drawing.Point(0, 0);
            this.ultraGridDetails.Name = "ultraGridDetails";
            this.ultraGridDetails.TabIndex = 0;
            this.ultraGridDetails.Text = "ultraGrid1";
            this.ultraGridDetails.Visible = true;
            // 
            // expander
            //
            this.expander.Controls.Add(this.ultraGridDetails);
            this.expander.Dock = MonoDockStyle.Fill;
            this.expander.Visible = true;
            this.expander.Activated += new EventHandler(ExpanderActivated);
            // 
            // splitContainer
            // 
            this.splitContainer.Visible = true;
            this.splitContainer.Dock = MonoDockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = MonoOrientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.ctrlUltraGrid);
            this.splitContainer.Panel2.Controls.Add(this.expander);
            this.splitContainer.TabIndex = 14;
            this.splitContainer.Panel2.Height = 20;
            // 
            // KSDetailizedGrid
            // 
            this.Dock = MonoDockStyle.Fill;
            this.Controls.Add(this.splitContainer);
            this.Name = "KSDetailizedGrid";
        }
        #endregion

    }
}
