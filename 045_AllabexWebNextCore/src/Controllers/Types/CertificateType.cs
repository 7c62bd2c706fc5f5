/*
 * Serializable description of one certificate: identifiers, subject and issuer as text and as
 * X.500 component maps, two validity ranges, algorithm OIDs with names, provider and container
 * details, a message, a filter reason and Base64 bytes.
 */
using System;
using System.Collections.Generic;

namespace Allabex.WebNext.Core.Controllers.Types
{
  [System.Serializable]
  public class CertificateType
  {
    public string subjectid { get; set; }
    public string identity { get; set; }
    public string serial { get; set; }
    public string subject { get; set; }
    public Dictionary<string, string> subjectx500 { get; set; }
    public string issuer { get; set; }
    public Dictionary<string, string> issuerx500 { get; set; }
    /// <summary>
    /// A public field, not a property, unlike every other member.
    /// </summary>
    public bool hasprivatekey;
    public DateTime notbefore { get; set; }
    public DateTime notafter { get; set; }
    /// <summary>
    /// A second validity range, separate from notbefore and notafter.
    /// </summary>
    public DateTime notbeforepk { get; set; }
    public DateTime notafterpk { get; set; }
    public string message { get; set; }
    public string pubkeyalgoid { get; set; }
    public string pubkeyalgname { get; set; }
    public string signaturealgoid { get; set; }
    public string signaturealgname { get; set; }
    public string hashalgoid { get; set; }
    public string hashalgname { get; set; }
    public string provname { get; set; }
    public int provtype { get; set; }
    public string containername { get; set; }
    public string filterreason { get; set; }
    public string bytesb64 { get; set; }
  }
}
