/*
 * Read-only Certificate, DateTime and MessageFilter, combined with the signing-switch and node-ID
 * contracts.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    public interface ISmev3GetBase : ISmev3SigningDisabled, ISmev3NodeIdInHeader
    {
        X509Certificate2 Certificate { get; }

        DateTime DateTime { get; }

        MessageFilter MessageFilter { get; }
    }
}
