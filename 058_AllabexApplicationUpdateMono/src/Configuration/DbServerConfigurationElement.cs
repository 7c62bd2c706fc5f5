using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using Allabex.WCF.Common.Configuration;

namespace Allabex.ApplicationUpdate.Mono.Configuration
{
    /// <summary>
    /// Информация о SQL-сервере, содержащем обновления.
    /// </summary>
    public sealed class DbServerConfigurationElement: ConfigurationElementBase
    {

        /// <summary>
        /// Конструктор.
        /// </summary>
        public DbServerConfigurationElement()
        {
        }

        /// <summary>
        /// Параметры подключения к БД.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(10)]
        [DisplayName("Параметры подключения к БД")]
        [Description("Параметры подключения к БД.")]
        [ConfigurationProperty("ConnectionString", DefaultValue = null, IsRequired = false, IsKey = false)]
        public string ConnectionString
        {
            // The value is returned exactly as stored. No parsing or validation happens at this
            // level.
            get { return (string)this["ConnectionString"]; }
            set { this["ConnectionString"] = value; }
        }

        #region Members: IConfigurationElement

        /// <summary>
        /// Копирует настройки в указанный объект. 
        /// </summary>
        /// <param name="settings">Настраиваемый объект, в который копируются настройки.</param>
        /// <exception cref="System.ArgumentException">Указанный объект не имеет тип DbServerConfigurationElement.</exception>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            // Failures, including the type-mismatch ArgumentException, are rethrown wrapped in
            // System.Exception, so callers see the inner exception only through InnerException.
            try
            {
                if ((object)settings == null)
                    settings = new DbServerConfigurationElement();

                // Only a DbServerConfigurationElement target is accepted. Any other element type
                // ends in the wrapped exception.
                if (settings is DbServerConfigurationElement)
                {
                    DbServerConfigurationElement config = (settings as DbServerConfigurationElement);
                    config.ConnectionString = this.ConnectionString;
                }
                else
                {
                    throw new System.ArgumentException("Параметр должен иметь тип 'DbServerConfigurationElement'.", "settings");
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Ошибка при копировании настроек информации о приложении.", ex);
            }
        }

        /// <summary>
        /// Создает копию настроек. 
        /// </summary>
        /// <returns>Созданнная копия настроек.</returns>
        public override ConfigurationElementBase Copy()
        {
            DbServerConfigurationElement config = new DbServerConfigurationElement();
            this.CopyTo(config);
            return config;
        }

        /// <summary>
        /// Определяет эквивалентность настроек.
        /// </summary>
        /// <param name="settings">Сравниваемая объект.</param>
        /// <returns>Результат операции сравнения.</returns>
        public override bool Equals(object settings)
        {
            if (settings == null)
                return false;
            else if (!(settings is DbServerConfigurationElement))
                return false;
            else if (base.Equals(settings))
                return true;

            DbServerConfigurationElement config = (settings as DbServerConfigurationElement);

            // The comparison ignores case under the current culture. Connection strings that
            // differ only in letter case count as the same setting.
            if (!(string.Equals(config.ConnectionString, this.ConnectionString, System.StringComparison.CurrentCultureIgnoreCase)))
                return false;

            return true;
        }

        /// <summary>
        /// Возвращает хэш-код этого экземпляра.
        /// </summary>
        /// <returns>Хэш-код для текущего экземпляра.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Преобразует значение текущего экземпляра в описывающую его строку.
        /// </summary>
        /// <returns>Текущее значение в строковом представлении.</returns>
        public override string ToString()
        {
            // The text shown is the raw connection string, and it is null when none is set.
            return this.ConnectionString;
        }

        #endregion

    }

}
