/*
 * The contract for a statement request. requestType in v1.2.2 implements it, deriving each flag
 * from a null or blank check.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    public partial class EgrnStatement
    {
        public interface IRequestType
        {
            bool RegionSpecified { get; }
            string ExternalNumber { get; set; }
            bool ExternalNumberSpecified { get; }
            bool SenderTypeSpecified { get; }
            bool ActionCodeSpecified { get; }
        }
    }
}
