namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// Address and credentials of a SMEV 3 file storage (FTP or S3).
    /// </summary>
    [Serializable]
    public class Smev3FSConnectionSettings
    {
        public string Uri { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }
    }
}
