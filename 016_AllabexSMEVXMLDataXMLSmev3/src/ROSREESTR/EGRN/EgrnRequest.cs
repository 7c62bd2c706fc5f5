
/*
 * A request contract: an optional paper-copy flag, plus read-only presence flags.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    public class EgrnRequest
    {
        public interface IRequest
        {
            bool RequestTypeSpecified { get; }
            bool? PaperDocuments { get; set; }
            bool PaperDocumentsSpecified { get; }
        }
    }
}
