/*
 * Holds the list of update targets and loads and saves it as a UTF-8 XML file. Targets is never
 * null: the getter creates an empty list on first access, and the setter replaces null with an
 * empty list. The XmlArrayItem attributes map each of the four concrete target classes to its
 * element name, and the serializer reads and writes list items through these mappings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Allabex.ApplicationUpdate.Mono
{
    [Serializable()]
    [XmlType("UpdateTargetConfiguration", Namespace = "http://www.allabex.example/schemas/core")]
    public class ApplicationUpdateConfiguration
    {
        private List<ApplicationUpdateTarget> m_targets;

        public ApplicationUpdateConfiguration() { }

        public ApplicationUpdateConfiguration(ApplicationUpdateConfiguration other)
        {
            if (null == other.m_targets) return;

            // Copies the list but not the targets, so both configurations refer to the same target
            // objects.
            m_targets = new List<ApplicationUpdateTarget>(other.m_targets);
        }

        [XmlArray("targets")]
        [XmlArrayItem("smart", typeof(SmartApplicationUpdateTarget))]
        [XmlArrayItem("web", typeof(WebApplicationUpdateTarget))]
        [XmlArrayItem("database", typeof(DatabaseUpdateTarget))]
        [XmlArrayItem("appservice", typeof(ApplicationServiceUpdateTarget))]
        public List<ApplicationUpdateTarget> Targets
        {
            get { return m_targets ?? (m_targets = new List<ApplicationUpdateTarget>()); }
            set { m_targets = value ?? new List<ApplicationUpdateTarget>(); }
        }

        /// <summary>
        /// Создать экземпляр со значениями по умолчанию
        /// </summary>
        public static ApplicationUpdateConfiguration Default
        {
            get
            {
                // The collection initializer adds to the list that the Targets getter creates: one
                // default target of each of the four kinds.
                return new ApplicationUpdateConfiguration
                {
                    Targets =
                    {
                        ApplicationServiceUpdateTarget.Default,
                        SmartApplicationUpdateTarget.Default, 
                        WebApplicationUpdateTarget.Default, 
                        DatabaseUpdateTarget.Default
                    }
                };
            }
        }

        /// <summary>
        /// Открытие файла с конфигурацией
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static ApplicationUpdateConfiguration Load(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ApplicationUpdateConfiguration));
            // A missing file is created holding an empty configuration, not Default, and that
            // empty instance is returned.
            if (!File.Exists(path))
            {
                ApplicationUpdateConfiguration current = new ApplicationUpdateConfiguration();
                using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
                {
                    serializer.Serialize(writer, current);
                }
                return current;
            }
            else
            {
                ApplicationUpdateConfiguration current;
                using (StreamReader reader = new StreamReader(path, Encoding.UTF8))
                {
                    current = (ApplicationUpdateConfiguration)serializer.Deserialize(reader);
                }

                return current;
            }

        }

        /// <summary>
        /// Запись в  файла с конфигурацией
        /// </summary>
        /// <param name="path">Пусть к файлу</param>
        /// <param name="value">Конфигурация</param>
        /// <returns>Конфигурация</returns>
        public static ApplicationUpdateConfiguration Save(string path, ApplicationUpdateConfiguration value)
        {
            // A null value is saved as an empty configuration, and whichever instance was written
            // is returned.
            ApplicationUpdateConfiguration current = value == null ?
                new ApplicationUpdateConfiguration() : value;

            XmlSerializer serializer = new XmlSerializer(typeof(ApplicationUpdateConfiguration));

            using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                serializer.Serialize(writer, current);
            }
            return current;
        }
    }
}
