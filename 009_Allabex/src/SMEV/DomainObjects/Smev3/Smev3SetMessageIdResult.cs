namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// The message id asked for, and the ids the database had before and has after the change.
    /// </summary>
    [Serializable]
    public class Smev3SetMessageIdResult
    {
        public int Link { get; set; }

        public Guid MessageId { get; set; }

        public Guid? MessageIdOld { get; set; }

        public Guid? MessageIdNew { get; set; }
    }
}
