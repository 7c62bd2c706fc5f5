namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    /// <summary>
    /// An empty holder for statement contracts such as IRequestType.
    /// </summary>
    public class EgrnStatement
    {

    }
}
