namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// The kind of information a stored message carries.
    /// </summary>
    [Serializable]
    public class Smev3SetInfoType
    {
        public int Link { get; set; }

        public Smev3InfoType InfoType { get; set; }
    }
}
