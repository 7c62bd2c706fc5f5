/*
 * Wraps a DataTable as a details leaf. The constructor rejects null and stores the table, with no
 * context menu and no toolbar. Subclasses set Columns, turn on HasContextMenu through its
 * protected setter and override ResolveItemType to tag rows with their own node type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Allabex.Core.Nodes;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.Views.Interface;
using System;

namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    public class SqlDataView : ILeafDetails
    {
        [Browsable(false)]
        public bool HasContextMenu { get; protected set; }
        [Browsable(false)]
        public virtual bool HasToolbar { get { return false; } }
        [Browsable(false)]
        public virtual ITreeStruct<ILeaf> ToolbarData
        {
            get { throw new NotImplementedException(); }
        }
        [Browsable(false)]
        public DataTable Data { get; protected set; }
        /// <summary>
        /// By default every row maps to DataBase.
        /// </summary>
        public virtual SqlAdminNodeType ResolveItemType(DataRow row)
        {
            return SqlAdminNodeType.DataBase;
        }
        [Browsable(false)]
        public System.Collections.Generic.Dictionary<string,ColumnView> Columns
        { get; set; }
        public SqlDataView(DataTable data)
        {
            if(data == null) throw new ArgumentNullException("data", "Не инициализированы данные.");
            Data = data;
            HasContextMenu = false;
        }
    }
}
