using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Allabex.Core.Utils;

namespace Allabex.Core.Personalization
{
    /// <summary>
    /// The user's saved settings of type <typeparamref name="T"/> (form layouts, grid columns,
    /// toolbars ...) under a key: each value is kept as XML in a file of the user's profile folder
    /// (<see cref="PathHelper.ApplicationDataPath"/>/Profiles).
    /// </summary>
    public class Profile<T>
    {
        private const string FormKeyPrefix = "FORM_";

        /// <summary>
        /// Folder of the saved settings.
        /// </summary>
        public static string ProfilePath
        {
            get { return Path.Combine(PathHelper.ApplicationDataPath, "Profiles"); }
        }

        /// <summary>
        /// Saves <paramref name="value"/> under <paramref name="key"/>, replacing what was there.
        /// </summary>
        public void Add(string key, T value)
        {
            if (value == null)
            {
                Remove(key);
                return;
            }
            Directory.CreateDirectory(ProfilePath);
            var type = value.GetType();
            var document = new XmlDocument();
            using (var writer = new StringWriter())
            {
                new XmlSerializer(type).Serialize(writer, value);
                document.LoadXml(writer.ToString());
            }
            var entry = document.CreateElement("Profile");
            entry.SetAttribute("Key", key);
            entry.SetAttribute("Type", type.AssemblyQualifiedName);
            entry.AppendChild(document.DocumentElement);
            document.AppendChild(entry);
            document.Save(GetFileName(key));
        }

        /// <summary>
        /// The value saved under <paramref name="key"/>; the default of <typeparamref name="T"/>
        /// when nothing is.
        /// </summary>
        public T Get(string key)
        {
            var file = GetFileName(key);
            if (!File.Exists(file))
                return default(T);
            var document = new XmlDocument();
            document.Load(file);
            var entry = document.DocumentElement;
            var type = Type.GetType(entry.GetAttribute("Type"), true);
            using (var reader = new XmlNodeReader(entry.FirstChild))
                return (T)new XmlSerializer(type).Deserialize(reader);
        }

        /// <summary>
        /// Something is saved under <paramref name="key"/>.
        /// </summary>
        public bool IsProfiled(string key)
        {
            return File.Exists(GetFileName(key));
        }

        public void Remove(string key)
        {
            var file = GetFileName(key);
            if (File.Exists(file))
                File.Delete(file);
        }

        /// <summary>
        /// Removes the saved layouts of all forms (the keys "FORM_...").
        /// </summary>
        public void RemoveFormProfiles()
        {
            if (!Directory.Exists(ProfilePath))
                return;
            foreach (var file in Directory.GetFiles(ProfilePath, "*.xml"))
            {
                var document = new XmlDocument();
                try
                {
                    document.Load(file);
                }
                catch (XmlException)
                {
                    continue;
                }
                if (document.DocumentElement != null && document.DocumentElement.GetAttribute("Key").StartsWith(FormKeyPrefix, StringComparison.Ordinal))
                    File.Delete(file);
            }
        }

        private static string GetFileName(string key)
        {
            // The key is kept readable where it can be; other characters become their code.
            var name = new StringBuilder();
            foreach (var c in key)
            {
                if (char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '-')
                    name.Append(c);
                else
                    name.Append('%').Append(((int)c).ToString("X4"));
            }
            return Path.Combine(ProfilePath, name + ".xml");
        }
    }
}
