using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using Allabex.WCF.Common.Configuration;

namespace Allabex.ApplicationUpdate.Mono.Configuration
{
    /// <summary>
    /// Информация о сервере, содержащем обновления.
    /// </summary>
    public sealed class FileServerConfigurationElement: ConfigurationElementBase
    {

        /// <summary>
        /// Конструктор.
        /// </summary>
        public FileServerConfigurationElement()
        {
        }

        /// <summary>
        /// Полный путь и имя каталога для сбора обновлений.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(10)]
        [DisplayName("Путь к каталогу с обновлениями")]
        [Description("Путь к каталогу с обновлениями.")]
        [ConfigurationProperty("DirectoryPath", DefaultValue = null, IsRequired = false, IsKey = false)]
        public string DirectoryPath
        {
            get { return (string)this["DirectoryPath"]; }
            set { this["DirectoryPath"] = value; }
        }

        #region Members: IConfigurationElement

        /// <summary>
        /// Копирует настройки в указанный объект. 
        /// </summary>
        /// <param name="settings">Настраиваемый объект, в который копируются настройки.</param>
        /// <exception cref="System.ArgumentException">Указанный объект не имеет тип FileServerConfigurationElement.</exception>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            // Failures, including the type-mismatch ArgumentException, are rethrown wrapped in
            // System.Exception, with the original as InnerException.
            try
            {
                if ((object)settings == null)
                    settings = new FileServerConfigurationElement();

                // Only a FileServerConfigurationElement target is accepted. Any other element type
                // ends in the wrapped exception.
                if (settings is FileServerConfigurationElement)
                {
                    FileServerConfigurationElement config = (settings as FileServerConfigurationElement);
                    config.DirectoryPath = this.DirectoryPath;
                }
                else
                {
                    throw new System.ArgumentException("Параметр должен иметь тип 'FileServerConfigurationElement'.", "settings");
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
            FileServerConfigurationElement config = new FileServerConfigurationElement();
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
            else if (!(settings is FileServerConfigurationElement))
                return false;
            else if (base.Equals(settings))
                return true;

            FileServerConfigurationElement config = (settings as FileServerConfigurationElement);

            if (!(string.Equals(config.DirectoryPath, this.DirectoryPath, System.StringComparison.CurrentCultureIgnoreCase)))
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
            // The element is shown as its directory path, and the result is null when the path is
            // unset.
            return this.DirectoryPath;
        }

        #endregion

    }

}
