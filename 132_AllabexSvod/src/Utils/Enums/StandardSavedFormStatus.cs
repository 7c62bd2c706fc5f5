namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// The standard statuses of a report by their fixed links in dbo.saved_form_status (the rows are shipped by
    /// 031 sql/saved_form_status_kind.sql), in the order of a report's life.
    /// </summary>
    public enum StandardSavedFormStatus
    {
        Plan = 1,
        InProgress = 2,
        Sended = 3,
        Accepted = 4
    }
}
