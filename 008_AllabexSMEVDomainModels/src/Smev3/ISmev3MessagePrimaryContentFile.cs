/*
 * Declares a read-write pair: message primary content text and its file.
 */
namespace Allabex.SMEV.DomainModels.Smev3
{
    public interface ISmev3MessagePrimaryContentFile
    {
        public string MessagePrimaryContent { get; set; }

        public string MessagePrimaryContentFile { get; set; }
    }
}
