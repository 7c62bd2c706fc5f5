namespace Allabex.WebNext.DbAdmin.Models
{
    /// <summary>
    /// Model of the DB objects screen, which DbAdminModule registers; no part holds the screen or a caller of its members.
    /// </summary>
    public class DbObjectsInnerModel
    {
    }
}
