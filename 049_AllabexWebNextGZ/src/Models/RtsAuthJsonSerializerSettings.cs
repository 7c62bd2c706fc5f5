/*
 * JSON settings that write dates as dot-separated day, month and four-digit year with 24-hour
 * time, and that turn every property name fully lower-case.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Reflection;

namespace Allabex.WebNext.GZ.Models
{
    /// <summary>
    /// Настройки JSON сериализатора
    /// </summary>
    public class RtsAuthJsonSerializerSettings : JsonSerializerSettings
    {
        /// <summary>
        /// Инициализирует новый экземпляр JSON сериализатора
        /// </summary>
        public RtsAuthJsonSerializerSettings() : base()
        {
            // The pattern gives two-digit day, month, hour, minute and second, with hours running
            // from 00 to 23.
            this.DateFormatString = "dd.MM.yyyy HH:mm:ss";
            this.ContractResolver = new LowerCasePropertyNamesContractResolver();
        }
    }

    /// <summary>
    /// Контракт сериализации в нижнем регистре
    /// </summary>
    public class LowerCasePropertyNamesContractResolver : CamelCasePropertyNamesContractResolver
    {
        /// <summary>
        /// Starts from the camel-case name and lower-cases all of it, so AccessToken becomes
        /// accesstoken rather than accessToken. ToLower uses the current culture.
        /// </summary>
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var prop = base.CreateProperty(member, memberSerialization);
            prop.PropertyName = prop.PropertyName?.ToLower();

            return prop;
        }
    }
}
