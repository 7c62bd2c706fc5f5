/*
 * Kind of web response payload: a string (0) or data (1).
 */
namespace Allabex.SMEV.DomainObjects.Web
{
    [Serializable]
    public enum ResponseType
    {
        String = 0,

        Data = 1
    }
}
