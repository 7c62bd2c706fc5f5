namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// Attachments of one message.
    /// </summary>
    [Serializable]
    public class Smev3Attachments : List<Smev3Attachment>
    {
    }
}
