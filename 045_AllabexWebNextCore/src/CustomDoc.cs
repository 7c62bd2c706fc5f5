using Allabex.Core.Configuration;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.IO.Enumeration;
using System.Linq;
 
namespace Allabex.WebNext.Core
{

    public static class CustomDoc
    {

        private static NodeTypeSettings m_nodeTypeSettings;
        public static NodeTypeSettings NodeTypeSettings
        {
            get
            {
                // Loaded from configuration once, on first access; later changes to the
                // configuration are not reread. A missing section gives an empty rule list, so
                // lookups and registration still work.
                if (m_nodeTypeSettings == null)
                {
                    var section = ((CollectionConfigSection)CustomSettings<SystemSettings, PlatformConfigSection>.Config).ConfigurationRoot.GetSection("NodeTypeSettings");
                    var settings = section != null ? section.Get<NodeTypeSettings>() : null;
                    if (settings == null)
                    {
                        settings = new NodeTypeSettings();
                    }
                    if (settings.Settings == null)
                    {
                        settings.Settings = new List<NodeTypeSetting>();
                    }
                    m_nodeTypeSettings = settings;
                }
                return m_nodeTypeSettings;
            }
        }

        /// <summary>
        /// Проверяем к какому серверу документов привязать данные метаданные для хранения
        /// </summary>
        public static string CheckIsServiceDoc(string nodeType)
        {
            // Rules are checked in list order and the first match wins, so configured rules take
            // priority over rules registered later.
            foreach (var item in NodeTypeSettings.Settings)
            {
                var listTypes = item.NodeTypes?.Split(",")?.ToList();
                // Each entry is tried as a wildcard pattern, ignoring case and taken as written,
                // spaces included: "Invoice,Act*" matches "Act" and "actual".
                if (listTypes != null && listTypes.Any(type => FileSystemName.MatchesSimpleExpression(type, nodeType)))
                {
                    return item.ServiceProvider;
                }
            }
            // Kinds that match no rule go to the main service.
            return "core";
        }

        public static void RegisterNodeTypes(string serviceProviderCode,string nodeTypes)
        {
            // Appended after existing rules, so it only applies to kinds that no earlier rule
            // matched.
            NodeTypeSettings.Settings.Add(new NodeTypeSetting() { ServiceProvider = serviceProviderCode, NodeTypes = nodeTypes });
        }
    }

    /// <summary>
    /// Настройка для перенаправления документов по определённому провайдеру
    /// </summary>
    public  class NodeTypeSettings
    {
        /// <summary>
        /// Адрес сервера документов по типу документа
        /// </summary>
        public string ServiceDataURL { get; set; }
        /// <summary>
        /// Адрес сервера документов с метаданными 
        /// </summary>
        public string ServiceSchemaURL { get; set; }
        public List<NodeTypeSetting> Settings { get; set; }
    }

    public class NodeTypeSetting
    {
        public string ServiceProvider { get; set; }
        /// <summary>
        /// Перечень типов документов с разделителем запятой, допускает использование символа звёздочки
        /// </summary>
        public string NodeTypes { get; set; }
    }
}
