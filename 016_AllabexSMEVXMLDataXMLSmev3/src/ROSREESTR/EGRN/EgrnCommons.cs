namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    /// <summary>
    /// Version-neutral contracts of the common types that the statement schema versions share.
    /// </summary>
    public class EgrnCommons
    {
        #region Интерфейсы

        public interface INote
        {
            string Code { get; set; }
            bool CodeSpecified { get; }
            string Text { get; set; }
            bool TextSpecified { get; }
        }

        #endregion //Интерфейсы
    }
}
