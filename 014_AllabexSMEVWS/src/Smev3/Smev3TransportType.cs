namespace Allabex.SMEV.WS.Smev3
{
    /// <summary>
    /// How an attachment travels to SMEV 3: in the message (MTOM or base64 in the XML) or as a
    /// file put in the SMEV file storage and named by its UUID in the message.
    /// </summary>
    public enum Smev3TransportType
    {
        MTOM = 0,
        Base64 = 1,
        FSUpload = 2,
        FileStorage = FSUpload,
        ExchangeFileHttp = 3
    }
}
