namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// What a convert request of the view describes: the run of the conversion its results are kept under.
    /// </summary>
    public class DataConvertDescription
    {
        public System.Guid Guid { get; set; }
    }
}
