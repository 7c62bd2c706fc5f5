namespace Allabex.IDM.Models.Enums
{
    /// <summary>
    /// Kind of an event of the IDM pool, named as in the pool's "events" column.
    /// </summary>
    public enum IdmEventType
    {
        unknown = 0,
        create_user = 1,
        update_user = 2,
        block_user = 3,
        unblock_user = 4,
        delete_user = 5
    }
}
