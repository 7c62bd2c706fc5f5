/*
 * Serializable data for an outgoing SMEV 3 response that is ready to send to the address in To,
 * with its rejection and status details.
 */
using System;
using System.Collections.Generic;
using Allabex.SMU.WS.SMEV3.Wrapper;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Исходящий ответ СМЭВ 3, ожидающий отправки получателю To </summary>
    [Serializable]
    public class Smev3SendResponse
    {
        public int Link { get; set; }

        public Smev3EnvType EnvType { get; set; }

        public string To { get; set; }

        public Guid? MessageId { get; set; }

        public Smev3ResponseType ResponseType { get; set; }

        public string MessagePrimaryContent { get; set; }

        public string RejectCode { get; set; }

        public string RejectDescription { get; set; }

        public int? StatusCode { get; set; }

        public string StatusDescription { get; set; }

        /// <summary>
        /// These parameters are a dictionary and StatusCode is an int?, while
        /// Smev3SaveOutputResponse stores both as strings.
        /// </summary>
        public Dictionary<string, string> StatusParameter { get; set; }
    }
}
