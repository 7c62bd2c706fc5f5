/*
 * Builds HTML bodies for account-invitation and password-reset emails from templates embedded in
 * the assembly. Both public methods follow the same steps: read a template, build a link for
 * requesting a new email, generate a fresh content id for an inline image, and substitute
 * placeholders. They return the body together with that content id, so the caller can attach the
 * image under the same id the HTML refers to.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using Allabex.AuthenticationService.Common.Dto;
using MimeKit.Utils;
using Newtonsoft.Json;

namespace Allabex.IDM;

public static class MailBodyGenerator
{
    public const string SET_PASSWORD_MAIL_SUBJECT = "Создание учетной записи";
    public const string RESET_PASSWORD_MAIL_SUBJECT = "Восстановление пароля";
    /// <summary>
    /// {0} receives the server base with trailing slashes trimmed, and {1} the URL-encoded Base64
    /// payload built in GetRequestNewEmailLink.
    /// </summary>
    public const string NEW_RECOVERY_EMAIL_LINK_TEMPLATE = "{0}/Account/Recovery/{1}";
    public const string NEW_ACTIVATION_EMAIL_LINK_TEMPLATE = "{0}/Account/Activation/{1}";

    public static Tuple<string, string> GetInvitationMailBody(string name, string login, string email, string setPasswordLink, string server, string clientId, string passwordRecoveryEndpoint, string lifeTime)
    {
        string htmlBody;
        // The name must equal the embedded resource's manifest name. The reader disposes the
        // stream when the using block ends.
        using (var bodyReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("SetPasswordEmailTemplate.html")))
        {
            htmlBody = bodyReader.ReadToEnd();
        }

        var resetEmailLink = GetRequestNewEmailLink(NEW_ACTIVATION_EMAIL_LINK_TEMPLATE, login, email, server, clientId, passwordRecoveryEndpoint);

        // A new id is generated per call. It replaces {ContentId} in the body and is returned as
        // Item2, so the HTML and the attached image share one id.
        var imageContentId = MimeUtils.GenerateMessageId();

        // Replace is ordinal and swaps every occurrence. A placeholder absent from the template is
        // simply skipped, and a null value removes the placeholder text.
        htmlBody = htmlBody.Replace("{ContentId}", imageContentId);
        htmlBody = htmlBody.Replace("{Username}", name);
        htmlBody = htmlBody.Replace("{Login}", login);
        htmlBody = htmlBody.Replace("{Email}", email);
        htmlBody = htmlBody.Replace("{SetPasswordLink}", setPasswordLink);
        htmlBody = htmlBody.Replace("{LifeTime}", lifeTime);
        htmlBody = htmlBody.Replace("{ResetEmailLink}", resetEmailLink);

        return new Tuple<string, string>(htmlBody, imageContentId);
    }

    public static Tuple<string, string> GetRestoreMailBody(string name, string login, string email, string resetPasswordLink, string server, string clientId, string passwordRecoveryEndpoint, string lifeTime)
    {
        string htmlBody;
        using (var bodyReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("ResetPasswordEmailTemplate.html")))
        {
            htmlBody = bodyReader.ReadToEnd();
        }

        // The steps match GetInvitationMailBody, except that this uses the reset template, the
        // recovery link pattern and the {ResetPasswordLink} placeholder.
        var resetEmailLink = GetRequestNewEmailLink(NEW_RECOVERY_EMAIL_LINK_TEMPLATE, login, email, server, clientId, passwordRecoveryEndpoint);

        var imageContentId = MimeUtils.GenerateMessageId();

        htmlBody = htmlBody.Replace("{ContentId}", imageContentId);
        htmlBody = htmlBody.Replace("{Username}", name);
        htmlBody = htmlBody.Replace("{Login}", login);
        htmlBody = htmlBody.Replace("{Email}", email);
        htmlBody = htmlBody.Replace("{ResetPasswordLink}", resetPasswordLink);
        htmlBody = htmlBody.Replace("{LifeTime}", lifeTime);
        htmlBody = htmlBody.Replace("{ResetEmailLink}", resetEmailLink);

        return new Tuple<string, string>(htmlBody, imageContentId);
    }

    private static string GetRequestNewEmailLink(string template, string login, string email, string server, string clientId, string passwordRecoveryEndpoint)
    {
        if (!string.IsNullOrEmpty(passwordRecoveryEndpoint))
        {
            return server.TrimEnd('/') + "/" + passwordRecoveryEndpoint.TrimStart('/');
        }

        var activationRecovery = new ActivationRecoveryDto()
        {
            ClientId = clientId,
            UserName = login,
            Email = email
        };

        // The payload is the JSON of client id, login and email, encoded as UTF-8 and then Base64.
        // It is URL-encoded because Base64 can contain '+', '/' and '='.
        var encoded = WebUtility.UrlEncode(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(activationRecovery))));
        return string.Format(template, server.TrimEnd('/'), encoded);
    }
}
