/*
 * Carries an acknowledgement's certificate, message identifier and accepted flag, all fixed at
 * construction; only SigningDisabled, required by ISmev3SigningDisabled, stays settable.
 */
namespace Allabex.SMEV.WS.Smev3.Wrapper;

using System;
using System.Security.Cryptography.X509Certificates;

public class Smev3AckRequest : ISmev3SigningDisabled
{
    public X509Certificate2 Certificate { get; }
    public Guid MessageId { get; }
    public bool Accepted { get; }
    public bool SigningDisabled { get; set; }

    public Smev3AckRequest(X509Certificate2 certificate, Guid messageId, bool accepted)
    {
        Certificate = certificate;
        MessageId = messageId;
        Accepted = accepted;
    }
}
