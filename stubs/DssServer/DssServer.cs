// Stands in for the outside cloud signing server CryptoPro DSS (and its time-stamp and signature-check
// services). Each user of the setting Users ("login:password,...") gets, on first use, an ECDSA P-256 key
// with a self-signed certificate held by the server (in place of the user's GOST key); hashes for the
// GOST 34.11 OIDs are SHA-256/SHA-512 of the same length. Signatures are real: CAdES as detached CMS
// (SignedCms), "GOST3410" as the bare signature value; a time stamp is an unsigned attribute
// id-aa-signatureTimeStampToken holding the server's own signed time (not an RFC 3161 token).
// Users of the setting Confirm must confirm each signing with the code of the setting ConfirmCode.
//   POST oauth/token (form grant_type=password|refresh_token, client_id, client_secret, username, password, refresh_token)
//   POST api/documents {Content, Signature{Type, CertificateId, Parameters{Hash, CertificateInclude, CADESType, TspAddress}}, SignedAttributes}
//        -> {Signature} or {TransactionToken, RefId}
//   POST api/documents/package {Documents[], Signature, SignedAttributes} -> {Signatures[]} or {TransactionToken, RefId}
//   POST api/documents/enhance {Signature, TspAddress} -> {Signature}
//   POST api/hash {Content, HashAlgorithm} -> {Hash}
//   POST api/transactions/{token} {Type: confirm|decline, RefId, Code} -> the signing's answer
//   POST api/CheckDataSign {data, signature, codePage} -> {IsValid, Subject | Message} (as the upload service's check)
using System.Collections.Concurrent;
using System.Formats.Asn1;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.Json.Nodes;

namespace DssServerStub;

public static class DssServer
{
    private const string TimeStampTokenOid = "1.2.840.113549.1.9.16.2.14";

    private sealed record Token(string User, DateTime ExpiresAt);

    private sealed record Pending(string User, string RefId, Func<JsonObject> Sign);

    public static WebApplication Create(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();

        var users = Pairs(app.Configuration["Users"]);
        var client = (app.Configuration["Client"] ?? "").Split(':', 2);
        var confirm = new HashSet<string>((app.Configuration["Confirm"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries));
        var confirmCode = app.Configuration["ConfirmCode"] ?? "0000";
        var lifetime = int.TryParse(app.Configuration["TokenLifetime"], out var seconds) ? seconds : 3600;
        var tokens = new ConcurrentDictionary<string, Token>();
        var refreshTokens = new ConcurrentDictionary<string, string>();
        var certificates = new ConcurrentDictionary<string, X509Certificate2>();
        var pending = new ConcurrentDictionary<string, Pending>();
        var tsaKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);

        X509Certificate2 CertificateOf(string user) => certificates.GetOrAdd(user, login =>
        {
            using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest($"CN={login}, O=DSS stand-in", key, HashAlgorithmName.SHA256);
            var serial = RandomNumberGenerator.GetBytes(8);
            serial[0] &= 0x7f;
            using var cert = request.Create(new X500DistinguishedName("CN=DSS stand-in CA"), X509SignatureGenerator.CreateForECDsa(key),
                DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1), serial);
            return cert.CopyWithPrivateKey(key);
        });

        IResult Error(string text, int status = 400) => Results.Json(new JsonObject { ["error"] = "invalid_request", ["error_description"] = text }, statusCode: status);

        string UserOf(HttpContext context)
        {
            var header = context.Request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") && tokens.TryGetValue(header[7..], out var token) && token.ExpiresAt > DateTime.UtcNow ? token.User : null;
        }

        JsonObject Issue(string user)
        {
            var access = Guid.NewGuid().ToString("N");
            var refresh = Guid.NewGuid().ToString("N");
            tokens[access] = new Token(user, DateTime.UtcNow.AddSeconds(lifetime));
            refreshTokens[refresh] = user;
            return new JsonObject { ["access_token"] = access, ["token_type"] = "Bearer", ["expires_in"] = lifetime, ["refresh_token"] = refresh };
        }

        app.MapPost("/oauth/token", async (HttpContext context) =>
        {
            var form = await context.Request.ReadFormAsync();
            // Client credentials are checked only when the setting Client holds an "id:secret"
            // pair. Without it, any client_id and client_secret pass, unlike DSS, which issues
            // tokens only to clients registered with it.
            if (client.Length == 2 && (form["client_id"] != client[0] || form["client_secret"] != client[1]))
                return Results.Json(new JsonObject { ["error"] = "invalid_client" }, statusCode: 401);
            switch ((string)form["grant_type"])
            {
                case "password":
                    var login = (string)form["username"];
                    return users.TryGetValue(login ?? "", out var password) && password == form["password"]
                        ? Results.Json(Issue(login))
                        : Results.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Неверный логин или пароль" }, statusCode: 400);
                case "refresh_token":
                    return refreshTokens.TryRemove((string)form["refresh_token"] ?? "", out var user)
                        ? Results.Json(Issue(user))
                        : Results.Json(new JsonObject { ["error"] = "invalid_grant" }, statusCode: 400);
                default:
                    return Results.Json(new JsonObject { ["error"] = "unsupported_grant_type" }, statusCode: 400);
            }
        });

        // Runs the signing, or keeps it for confirmation when the user must confirm signings.
        IResult SignOrWait(string user, Func<JsonObject> sign)
        {
            if (!confirm.Contains(user))
                return Results.Json(sign());
            var token = Guid.NewGuid().ToString("N");
            var refId = Convert.ToHexString(RandomNumberGenerator.GetBytes(4));
            pending[token] = new Pending(user, refId, sign);
            return Results.Json(new JsonObject { ["TransactionToken"] = token, ["RefId"] = refId });
        }

        app.MapPost("/api/documents", (HttpContext context, JsonObject body) =>
        {
            var user = UserOf(context);
            if (user == null) return Error("Нет доступа", 401);
            var cert = CertificateOf(user);
            var parameters = body["Signature"]?.AsObject() ?? new JsonObject();
            if (!SameCertificate(parameters, cert)) return Error("Сертификат не найден");
            var content = Convert.FromBase64String((string)body["Content"] ?? "");
            return SignOrWait(user, () => new JsonObject { ["Signature"] = Sign(content, parameters, body["SignedAttributes"]?.AsObject(), cert, tsaKey) });
        });

        app.MapPost("/api/documents/package", (HttpContext context, JsonObject body) =>
        {
            var user = UserOf(context);
            if (user == null) return Error("Нет доступа", 401);
            var cert = CertificateOf(user);
            var parameters = body["Signature"]?.AsObject() ?? new JsonObject();
            if (!SameCertificate(parameters, cert)) return Error("Сертификат не найден");
            var documents = (body["Documents"]?.AsArray() ?? new JsonArray()).Select(d => Convert.FromBase64String((string)d ?? "")).ToList();
            var attributes = body["SignedAttributes"]?.AsObject();
            return SignOrWait(user, () => new JsonObject
            {
                ["Signatures"] = new JsonArray(documents.Select(d => (JsonNode)Sign(d, parameters, attributes, cert, tsaKey)).ToArray())
            });
        });

        app.MapPost("/api/documents/enhance", (HttpContext context, JsonObject body) =>
        {
            if (UserOf(context) == null) return Error("Нет доступа", 401);
            if (string.IsNullOrEmpty((string)body["TspAddress"])) return Error("Не задан адрес службы штампов времени");
            var cms = new SignedCms();
            cms.Decode(Convert.FromBase64String((string)body["Signature"] ?? ""));
            // As in Sign, the TspAddress value is never used beyond the emptiness check. The stamp
            // comes from the server's own key rather than from a time-stamp service.
            AddTimeStamp(cms.SignerInfos[0], tsaKey);
            return Results.Json(new JsonObject { ["Signature"] = Convert.ToBase64String(cms.Encode()) });
        });

        app.MapPost("/api/hash", (HttpContext context, JsonObject body) =>
        {
            if (UserOf(context) == null) return Error("Нет доступа", 401);
            var content = Convert.FromBase64String((string)body["Content"] ?? "");
            var hash = (string)body["HashAlgorithm"] switch
            {
                "1.2.643.7.1.1.2.2" or "1.2.643.2.2.9" or "2.16.840.1.101.3.4.2.1" => SHA256.HashData(content),
                "1.2.643.7.1.1.2.3" or "2.16.840.1.101.3.4.2.3" => SHA512.HashData(content),
                "2.16.840.1.101.3.4.2.2" => SHA384.HashData(content),
                _ => null
            };
            return hash == null ? Error($"Алгоритм хэширования {(string)body["HashAlgorithm"]} не поддерживается") : Results.Json(new JsonObject { ["Hash"] = Convert.ToBase64String(hash) });
        });

        app.MapPost("/api/transactions/{token}", (HttpContext context, string token, JsonObject body) =>
        {
            var user = UserOf(context);
            if (user == null) return Error("Нет доступа", 401);
            if (!pending.TryGetValue(token, out var operation) || operation.User != user || operation.RefId != (string)body["RefId"])
                return Error("Операция не найдена", 404);
            if ((string)body["Type"] == "decline")
            {
                pending.TryRemove(token, out _);
                return Results.Json(new JsonObject { ["Declined"] = true });
            }
            if ((string)body["Code"] != confirmCode) return Error("Неверный код подтверждения");
            pending.TryRemove(token, out _);
            return Results.Json(operation.Sign());
        });

        app.MapPost("/api/CheckDataSign", (Dictionary<string, string> checkParams) =>
        {
            var codePage = checkParams.TryGetValue("codePage", out var cp) && int.TryParse(cp, out var value) ? value : 1251;
            var data = Encoding.GetEncoding(codePage).GetBytes(checkParams.GetValueOrDefault("data") ?? "");
            var signature = Convert.FromBase64String(checkParams.GetValueOrDefault("signature") ?? "");
            return Results.Json(Check(data, signature, certificates.Values.ToList()));
        });

        return app;
    }

    private static Dictionary<string, string> Pairs(string setting) =>
        (setting ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(':', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");

    private static bool SameCertificate(JsonObject parameters, X509Certificate2 cert)
    {
        var id = (string)parameters["CertificateId"];
        return string.IsNullOrEmpty(id) || string.Equals(id, cert.SerialNumber, StringComparison.OrdinalIgnoreCase);
    }

    private static string Sign(byte[] content, JsonObject signature, JsonObject signedAttributes, X509Certificate2 cert, ECDsa tsaKey)
    {
        var parameters = signature["Parameters"]?.AsObject() ?? new JsonObject();
        var isHash = (bool?)parameters["Hash"] == true;
        // Any Type other than CAdES gives a bare ECDSA signature value here. That includes
        // XMLDSig, PDF and the other formats DSS itself builds as such.
        if ((string)signature["Type"] != "CAdES")
        {
            using var key = cert.GetECDsaPrivateKey()!;
            return Convert.ToBase64String(isHash ? key.SignHash(content) : key.SignData(content, HashAlgorithmName.SHA256));
        }
        if (isHash)
            throw new BadHttpRequestException("Подпись хэша в формате CAdES не поддерживается");

        var cms = new SignedCms(new ContentInfo(content), detached: true);
        var signer = new CmsSigner(SubjectIdentifierType.IssuerAndSerialNumber, cert)
        {
            IncludeOption = (bool?)parameters["CertificateInclude"] == false ? X509IncludeOption.None : X509IncludeOption.EndCertOnly
        };
        signer.SignedAttributes.Add(new Pkcs9SigningTime(DateTime.UtcNow));
        foreach (var attribute in signedAttributes ?? new JsonObject())
        {
            var writer = new AsnWriter(AsnEncodingRules.DER);
            writer.WriteCharacterString(UniversalTagNumber.UTF8String, Encoding.UTF8.GetString(Convert.FromBase64String((string)attribute.Value ?? "")));
            signer.SignedAttributes.Add(new AsnEncodedData(attribute.Key, writer.Encode()));
        }
        cms.ComputeSignature(signer, silent: true);
        // Only the value T adds a stamp. Any other CADESType, including XLT1, gives a plain
        // CAdES-BES signature here. DSS itself would answer XLT1 with a signature that also
        // carries revocation data.
        if ((string)parameters["CADESType"] == "T")
        {
            // The address is only checked for being non-empty and is never contacted. The stamp is
            // made with the server's own key, where DSS would ask the time-stamp service at that
            // address.
            if (string.IsNullOrEmpty((string)parameters["TspAddress"]))
                throw new BadHttpRequestException("Не задан адрес службы штампов времени");
            AddTimeStamp(cms.SignerInfos[0], tsaKey);
        }
        return Convert.ToBase64String(cms.Encode());
    }

    /// <summary>
    /// The server's own time stamp over the signature value: SEQUENCE { GeneralizedTime, OCTET STRING signature }.
    /// </summary>
    private static void AddTimeStamp(SignerInfo signerInfo, ECDsa tsaKey)
    {
        var time = DateTimeOffset.UtcNow;
        var signed = signerInfo.GetSignature().Concat(Encoding.ASCII.GetBytes(time.ToString("yyyyMMddHHmmss"))).ToArray();
        var writer = new AsnWriter(AsnEncodingRules.DER);
        using (writer.PushSequence())
        {
            writer.WriteGeneralizedTime(time, omitFractionalSeconds: true);
            writer.WriteOctetString(tsaKey.SignData(signed, HashAlgorithmName.SHA256));
        }
        signerInfo.AddUnsignedAttribute(new AsnEncodedData(TimeStampTokenOid, writer.Encode()));
    }

    /// <summary>
    /// A CMS signature checks against its signer certificate, which must be one the server issued;
    /// a bare signature value checks against the keys of the server's certificates.
    /// </summary>
    private static Dictionary<string, string> Check(byte[] data, byte[] signature, List<X509Certificate2> certificates)
    {
        var cms = new SignedCms(new ContentInfo(data), detached: true);
        try
        {
            cms.Decode(signature);
        }
        catch (CryptographicException)
        {
            return CheckBare(data, signature, certificates);
        }
        var signer = cms.SignerInfos[0];
        var cert = signer.Certificate ?? certificates.FirstOrDefault(c => signer.SignerIdentifier.Value is X509IssuerSerial serial
            && string.Equals(serial.SerialNumber, c.SerialNumber, StringComparison.OrdinalIgnoreCase));
        if (cert == null || !certificates.Any(c => c.Thumbprint == cert.Thumbprint))
            return Result(false, "Сертификат подписи не выдан этим сервером");
        try
        {
            signer.CheckSignature(new X509Certificate2Collection(cert), verifySignatureOnly: true);
            return new Dictionary<string, string> { ["IsValid"] = "True", ["Subject"] = cert.Subject };
        }
        catch (CryptographicException ex)
        {
            return Result(false, ex.Message);
        }
    }

    private static Dictionary<string, string> CheckBare(byte[] data, byte[] signature, List<X509Certificate2> certificates)
    {
        foreach (var cert in certificates)
        {
            using var key = cert.GetECDsaPublicKey()!;
            if (key.VerifyData(data, signature, HashAlgorithmName.SHA256))
                return new Dictionary<string, string> { ["IsValid"] = "True", ["Subject"] = cert.Subject };
        }
        return Result(false, "Подпись не верна");
    }

    private static Dictionary<string, string> Result(bool isValid, string message) =>
        new() { ["IsValid"] = isValid.ToString(), ["Message"] = message };
}
