/*
 * Describes one response to a SMEV 3 request: its source row, link, normal and attachment flags,
 * primary content, attachment files and info type.
 */
using System.Collections.Generic;
using System.Data;

namespace Allabex.SMEV.DomainModels.Smev3
{
    public class Smev3ResponseInfo : ISmev3MessagePrimaryContentFile
    {
        public DataRow Row { get; set; }
        
        public int LinkInResponse { get; set; }
        
        public bool IsNormalResponse { get; set; }
        
        public bool HasAttachment { get; set; }
        
        public string MessagePrimaryContent { get; set; }
        
        public string MessagePrimaryContentFile { get; set; }

        /// <summary>
        /// Архивный файл или архивные файлы вложений.
        /// </summary>
        public List<string> AttachmentFiles { get; set; }
        
        public DomainObjects.Smev3.Smev3InfoType? InfoType { get; set; }
        
        public override string ToString()
        {
            // For link 12 with no info type this gives "LinkInResponse: 12, InfoType: ,
            // IsNormalResponse: True, HasAttachment: False, InfoType: ", because a null nullable
            // enum interpolates as an empty string.
            var strings = new List<string>
            {
                $"LinkInResponse: {LinkInResponse}",
                $"InfoType: {InfoType}",
                $"IsNormalResponse: {IsNormalResponse}",
                $"HasAttachment: {HasAttachment}",
                $"InfoType: {InfoType}"
            };

            return string.Join(", ", strings);
        }
    }
}
