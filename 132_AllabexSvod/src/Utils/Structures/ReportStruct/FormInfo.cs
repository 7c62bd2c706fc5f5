namespace Allabex.Svod.Utils.Structures.ReportStruct
{
    /// <summary>
    /// A report form as its structure editor and exports are opened by: the data source and link of
    /// the form, its code (looked up and written back when not known) and whether the licensed
    /// package gives access to it.
    /// </summary>
    public class FormInfo
    {
        public FormInfo()
        {
        }

        public FormInfo(int dataSourceID, int formLink)
        {
            DataSourceID = dataSourceID;
            FormLink = formLink;
        }

        /// <summary>Id of the data source of the form.</summary>
        public int DataSourceID { get; set; }

        /// <summary>Link of the form.</summary>
        public int FormLink { get; set; }

        /// <summary>Code of the form (null: not known yet).</summary>
        public string FormCode { get; set; }

        /// <summary>The licensed package gives access to the form.</summary>
        public bool IsPackageAccess { get; set; }
    }
}
