/*
 * Carries the data for building an outgoing SMEV 3 request: the base state, the attachments to
 * save and the primary message content.
 */
using System.Collections.Generic;
using Allabex.SMEV.DomainObjects.Smev3;

namespace Allabex.SMEV.DomainModels.Smev3
{
    public class Smev3OutData : BaseSmevData
    {
        public Smev3OutData()
        {
            Protocol.Title = "Протокол формирования запроса";
        }

        public List<Smev3SaveAttachment> Attachments { get; } = new List<Smev3SaveAttachment>();

        public string MessagePrimaryContent { get; set; }
    }
}
