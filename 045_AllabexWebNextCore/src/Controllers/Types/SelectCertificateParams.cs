/*
 * Serializable pair of certificate filter strings, one by OID and one by issuer.
 */
using System;

namespace Allabex.WebNext.Core.Controllers.Types
{
  [Serializable]
  public class SelectCertificateParams
  {
    public string FilterOid;
    public string IssuerFilter;
  }
}
