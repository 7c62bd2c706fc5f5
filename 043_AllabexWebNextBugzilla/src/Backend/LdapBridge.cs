/*
 * Looks up a directory user's mail address by account name over LDAP, using a service account from
 * the SystemSettings configuration section. GetUserEmail binds, runs a filtered search and passes
 * the response to GetAttributeValue, which reads the first entry. An empty result means no
 * LDAP_USER is set, no entry matched, or the entry has no mail.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.DirectoryServices.Protocols;
using System.Net;
using System.Text;
using System.Linq;

namespace Allabex.WebNext.Bugzilla.Backend
{
    public static class LdapBridge
    {
        public static string GetUserEmail(string userName, IConfiguration configuration)
        {
            var section = configuration.GetSection("SystemSettings");
            var ldapUser = section.GetValue("LDAP_USER", string.Empty);
            // Without a configured service account no connection is opened and callers get an
            // empty string.
            if (string.IsNullOrEmpty(ldapUser)) return string.Empty;
            var ldapPassword = section.GetValue("LDAP_PASSWORD", string.Empty);

            var identifier = new LdapDirectoryIdentifier("node1.corp.example", 389);
            using var connection = new LdapConnection(identifier);
            connection.AuthType = AuthType.Negotiate;
            connection.Credential = new NetworkCredential(ldapUser, ldapPassword);
            connection.SessionOptions.ProtocolVersion = 3;
            // Bind must come before SendRequest; a failed bind or search throws to the caller,
            // since nothing here catches it.
            connection.Bind();

            //Искомые атрибуты
            var attributes = new string[1] { "mail" };

            //Строим поисковый запрос
            var request = new SearchRequest(
                "OU=Main,DC=corp,DC=example", //DN для поиска
                "(&(objectClass=user)(sAMAccountName=" + EscapeFilterValue(userName) + "))", //строка фильтрации
                SearchScope.OneLevel, //на одном уровне
                attributes //Искомые атрибуты
            );
            // OneLevel scope matches only direct children of the base DN, so accounts in nested
            // units are not found.
            var response = (SearchResponse)connection.SendRequest(request);
            return GetAttributeValue(response, "mail");
        }

        /// <summary>
        /// Replaces backslash, asterisk, parentheses and NUL with a backslash and their two-digit
        /// hex code so they match literally instead of acting as filter syntax; for example a*b(
        /// becomes a\2ab\28. Null input yields an empty string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            var sb = new StringBuilder();
            foreach (var c in value ?? string.Empty)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        private static string GetAttributeValue(SearchResponse searchResponse, string attr)
        {
            // Only the first entry and the first value of the attribute are read; further matches
            // are ignored.
            if (searchResponse.Entries.Count == 0 || !searchResponse.Entries[0].Attributes.Contains(attr))
                return string.Empty;

            var entry = searchResponse.Entries[0];

            var attrValue = entry.Attributes[attr][0];
            // String values are returned as they are; byte arrays become uppercase hex, so bytes
            // 0A FF give 0AFF.
            if (attrValue.GetType() != typeof(byte[]))
            {
                var result = attrValue.ToString();
                return result;
            }
                    
            var str = attrValue as byte[];
            if (str != null)
            {
                //аттрибут возвращается как массив байт -> перекодируем в строки
                var resultStr = str.Aggregate(string.Empty, (current, b) => current + b.ToString("X2"));
                return resultStr;
            }
                    
            return string.Empty;
        }

    }
}
