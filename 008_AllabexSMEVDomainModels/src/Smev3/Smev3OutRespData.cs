/*
 * A response variant that retitles the protocol and keeps the related incoming request link.
 */
namespace Allabex.SMEV.DomainModels.Smev3
{
    public class Smev3OutRespData : Smev3OutData
    {
        public Smev3OutRespData()
        {
            Protocol.Title = "Протокол формирования ответа";
        }

        public int LinkInRequst { get; set; }
    }
}
