/*
 * Holds the settings for pulling updates from a higher-level update service: a nested connection
 * element for the server, a switch that allows downloading and the interval between checks. Init
 * registers the three properties, and the typed properties read and write them through the
 * element's indexer. The connection element has no setter, so CopyTo fills the target's own nested
 * element through that element's CopyTo rather than replacing it. Equals compares the nested
 * connection with its own Equals and the two plain values directly, and ToString shows the server
 * address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;

using Allabex.WCF.Common.Configuration;

namespace Allabex.WCF.UpdateService.Configuration
{
    [TypeConverter(typeof(PropertySorter))]
    public sealed class DownloadSettingsConfigurationElement : ConfigurationElementBase
    {
        private const string categoryConnectionParams = "Параметры соединения";

        public DownloadSettingsConfigurationElement() : base() { }

        protected override void Init()
        {
            Properties.Add(new ConfigurationProperty("DownloadServer", typeof(ConnectionSettingsConfigurationElement), null, null, null, ConfigurationPropertyOptions.None));
            // Downloading is off by default and the interval defaults to a zero TimeSpan.
            Properties.Add(new ConfigurationProperty("DownloadEnable", typeof(bool), false, null, null, ConfigurationPropertyOptions.None));
            Properties.Add(new ConfigurationProperty("DownloadTimeInterval", typeof(TimeSpan), new TimeSpan(), null, null, ConfigurationPropertyOptions.None));
        }

        [DisplayName("Разрешить загрузку обновлений"), Description("Разрешена или нет загрузка обновлений с вышестоящего сервиса."), Browsable(true)]
        [PropertyOrder(10), TypeConverter(typeof(BooleanYesNoTypeConverter))]
        public bool DownloadEnable
        {
            get
            {
                return (bool)this["DownloadEnable"];
            }
            set
            {
                this["DownloadEnable"] = value;
            }
        }

        /// <summary>
        /// The value is stored and compared as a TimeSpan; nothing in this class converts it to or
        /// from minutes.
        /// </summary>
        [DisplayName("Интервал времени для проверки обновлений (в минутах)"), Description("Время через которое происходит проверка обновлений на сервере."), Browsable(true)]
        [PropertyOrder(20)]
        public TimeSpan DownloadTimeInterval
        {
            get
            {
                return (TimeSpan)this["DownloadTimeInterval"];
            }
            set
            {
                this["DownloadTimeInterval"] = value;
            }
        }

        [DisplayName("Настройки подключения"), Category(categoryConnectionParams), Description("Параметры подключения к серверу обновлений."), Browsable(true)]
        [PropertyOrder(30)]
        public ConnectionSettingsConfigurationElement DownloadServer
        {
            // Without a setter, callers change the connection by editing the returned element.
            get
            {
                return (ConnectionSettingsConfigurationElement)this["DownloadServer"];
            }
        }

        #region Overrides

        /// <summary>
        /// Copies into an existing element of the same type; any failure, including a wrong target
        /// type or a failure inside the nested CopyTo, is rethrown as a general Exception wrapping
        /// the cause.
        /// </summary>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            try
            {
                if (settings == null)
                    settings = new DownloadSettingsConfigurationElement();
                if (settings is DownloadSettingsConfigurationElement)
                {
                    // The nested connection is copied first, into the element the target already
                    // owns.
                    this.DownloadServer.CopyTo(((DownloadSettingsConfigurationElement)settings).DownloadServer);
                    ((DownloadSettingsConfigurationElement)settings).DownloadEnable = this.DownloadEnable;
                    ((DownloadSettingsConfigurationElement)settings).DownloadTimeInterval = this.DownloadTimeInterval;
                }
                else
                {
                    throw new ArgumentException("Параметр должен иметь тип 'DownloadSettingsConfigurationElement'.", "settings");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при копировании настроек.", ex);
            }
        }

        public override ConfigurationElementBase Copy()
        {
            // Builds a fresh element and fills it through CopyTo, so the connection values land in
            // the new element's own connection element.
            DownloadSettingsConfigurationElement result = new DownloadSettingsConfigurationElement();
            this.CopyTo(result);
            return result;
        }

        public override bool Equals(object settings)
        {
            if (settings == null)
                return false;
            else if (!(settings is DownloadSettingsConfigurationElement))
                return false;
            else if (base.Equals(settings))
                return true;

            DownloadSettingsConfigurationElement s = settings as DownloadSettingsConfigurationElement;
            // Two elements are equal only if the nested connection elements are equal by their own
            // Equals and the switch and interval match exactly.
            if (!s.DownloadServer.Equals(this.DownloadServer)
                || s.DownloadEnable != this.DownloadEnable
                || s.DownloadTimeInterval != this.DownloadTimeInterval)
                return false;
            else
                return true;
        }

        public override string ToString()
        {
            return this.DownloadServer.Address;
        }

        #endregion
    }
}
