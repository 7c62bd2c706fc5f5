/*
 * Deserialized from an Errors XML root; RtsZmoService reads it when Status is nonzero.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Allabex.WebNext.GZ.Service.RtsZmo.Types
{
    [XmlRoot("Errors")]
    public class ErrorResponse
    {
        /// <summary>
        /// A null or empty list counts as no errors.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors => this.Errors != null && this.Errors.Any();

        [XmlElement("Error")]
        public List<Error> Errors { get; set; }
    }
}
