/*
 * Exception for SOAP client failures that can also carry the web service URI in a settable
 * property; its constructors forward to Exception's.
 */
using System;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMEV.WS.SOAP.Client;

[Serializable]
[JsonSerializable]
public class SoapClientException : Exception
{
    public string WebServiceUri { get; set; }

    public SoapClientException()
    {
    }

    public SoapClientException(string message) : base(message)
    {
    }

    public SoapClientException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
