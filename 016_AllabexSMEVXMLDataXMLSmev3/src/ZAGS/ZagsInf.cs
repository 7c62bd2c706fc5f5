namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS
{
    public partial class ZagsInf
    {
        /// <summary>
        /// A text value with a placeholder for empty text.
        /// </summary>
        public interface IEmptyValueString : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValue<string>
        {
        }

        /// <summary>
        /// The record (act of civil status) a ZAGS request or reply carries, whatever its shape.
        /// </summary>
        public interface IСведАГС
        {
        }
    }
}
