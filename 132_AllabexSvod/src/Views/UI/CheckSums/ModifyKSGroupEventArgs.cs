namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's modify KS group request.
    /// </summary>
    public class ModifyKSGroupEventArgs : EventArgs
    {
        public int GroupLink { get; set; }

        public object Data { get; set; }

        public string Code { get; set; }

        public bool CopyRules { get; set; }

        /// <summary>The row of the group's values the view gives (<see cref="Data"/> as a row; null when it is none).</summary>
        public System.Data.DataRow ToDataRow()
        {
            return Data as System.Data.DataRow ?? (Data as System.Data.DataRowView)?.Row;
        }
    }
}
