/*
 * Holds how one grid column is shown: a caption, type and width fixed at construction, plus an
 * Editable flag that starts false.
 */
namespace Allabex.SqlAdministrator.Views.SettingsViews
{
    public class ColumnView
    {
        public string Caption { get; private set; }
        public GridColumnType ColumnType { get; private set; }
        public int Width { get; private set; }
        public bool Editable { get; set; }
        public ColumnView(string caption, GridColumnType colType, int width)
        {
            this.Caption = caption;
            this.ColumnType = colType;
            this.Width = width;
            this.Editable = false;
        }
    }
}
