/*
 * Holds how a response is to be shown: a display type that starts at None, an HTML protocol, a
 * response path and an archive file name.
 */
using Allabex.Core.DomainObjects;

namespace Allabex.SMEV.DomainModels.Smev3
{
    public class Smev3ShowResponse
    {
        public Smev3ShowResponseType ResponseType { get; set; } = Smev3ShowResponseType.None;

        public HtmlResult HtmlProtocol { get; set; }
        
        /// <summary>
        /// Архивный файл или архивные файлы вложений.
        /// </summary>
        public string ResponsePath { get; set; }

        public string ResponseArchFileName { get; set; }
    }
}
