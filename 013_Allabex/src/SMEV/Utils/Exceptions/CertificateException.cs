/*
 * Builds a certificate exception whose message comes from an error kind, a serial number and an
 * optional certificate. The constructor taking a CertificateError builds the message through the
 * static helper before the base constructor runs, then keeps the inputs as read-only properties.
 * The message-only constructors leave Error, SerialNumber and Certificate at their defaults.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMEV.Utils.Exceptions;

/// <summary>
/// Ошибка сертификата.
/// </summary>
[Serializable]
[JsonSerializable]
public class CertificateException : Exception
{
    /// <summary>
    /// Ошибка сертификата.
    /// </summary>
    public CertificateError Error { get; }

    /// <summary>
    /// Серийный номер сертификата.
    /// </summary>
    public string SerialNumber { get; }

    /// <summary>
    /// Сертификат.
    /// </summary>
    public X509Certificate2 Certificate { get; }

    /// <inheritdoc />
    public CertificateException() { }

    /// <inheritdoc />
    public CertificateException(CertificateError error, string certificateSN, X509Certificate2 certificate = null) :
        base(GetCertificateErrorMessage(error, certificateSN, certificate))
    {
        Error = error;
        SerialNumber = certificateSN;
        Certificate = certificate;
    }

    /// <inheritdoc />
    public CertificateException(string message) : base(message) { }

    /// <inheritdoc />
    public CertificateException(string message, Exception innerException) : base(message, innerException) { }

    private static string GetCertificateErrorMessage(CertificateError error, string certificateSN,
        X509Certificate2 certificate)
    {
        switch (error)
        {
            case CertificateError.NotFound:
                return $"Не найден или не указан сертификат. Серийный номер: {certificateSN}.";
            case CertificateError.NotValid:
                // The certificate defaults to null, in which case the null-conditional accesses
                // leave the validity range blank rather than throwing.
                return $"Недействительный сертификат. Серийный номер: {certificateSN}. " +
                       $"Срок действия: {certificate?.NotBefore} - {certificate?.NotAfter}.";
        }

        // Any other CertificateError value yields a null message, so the base Exception falls back
        // to its default text.
        return null;
    }
}
