/*
 * Serializable signer settings, plus an attribute type that holds an integer-array type and an
 * untyped value.
 */
using System;

namespace Allabex.WebNext.Core.Controllers.Types
{
  [System.Serializable]
  public class SignerInfoConfigType
  {
    /// <summary>
    /// Resolves to the Attribute class below, not System.Attribute, because the enclosing namespace
    /// takes precedence over using imports.
    /// </summary>
    public Attribute[] ExtraSignedAttributes;
    public bool Attached;
    public int CertInclude;
    public string SigningTime;
    public bool Enhanced;
    public string TspUrl;
  }

  [System.Serializable]
  public class Attribute
  {
    public int[] Type;
    public Object Value;
  }
}
