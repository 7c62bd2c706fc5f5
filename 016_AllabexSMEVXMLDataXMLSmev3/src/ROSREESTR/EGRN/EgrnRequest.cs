using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Requests;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    /// <summary>
    /// Kept as an empty outer class that groups request contracts by namespace.
    /// </summary>
    public class EgrnRequest
    {



    }
}
