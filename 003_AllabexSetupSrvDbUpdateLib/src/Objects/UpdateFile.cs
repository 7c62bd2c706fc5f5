/*
 * Describes the files of a client update and loads the client manifest. ClientMeta(filename)
 * unpacks a zip archive into the folder that holds it. It then reads the XML file named like the
 * archive minus its last extension and copies the client name, version and file list from it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Xml;
using System.IO.Compression;
using System.Text;

namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    public class UpdateFile
    {
        public string RelativeName { get; set; }

        public string Name
        {
            get
            {
                // Returns the part after the last backslash, so "bin\\app.dll" gives "app.dll",
                // and a name with no backslash is returned whole. A null RelativeName throws.
                return RelativeName.Contains("\\") ?
                    RelativeName.Substring(RelativeName.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) + 1, RelativeName.Length - RelativeName.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) - 1) :
                    RelativeName;
            }
            // Assigned values are dropped. Because the setter exists, XmlSerializer treats Name as
            // read/write and writes it out, but ignores it when reading back.
            set { }
        }

        public string Checksum { get; set; }

        public long Size { get; set; }

        public long ZipSize { get; set; }

        public bool Zipped { get; set; }

        public string ZipChecksum { get; set; }

        public DateTime LastWriteTime { get; set; }
    }


    [XmlRoot("UpdateFiles")]
    public class ClientMeta
    {
        /// <summary>
        /// Номер версии клиента в стиле 3.1.0.24
        /// </summary>
        public string Version { get; set; }

        public string ClientName { get; set; }

        [XmlArray, XmlArrayItem(ElementName = "UpdateFile")]
        public UpdateFile[] ClientFiles { get; set; }

        public ClientMeta() { }

        public ClientMeta(string filename)
        {
            string path = Path.GetFullPath(filename);
            // Cuts the full path at its last backslash to get the archive's folder, which is also
            // the extraction target.
            path = path.Substring(0, path.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase));
            // Files that already exist in the target folder are replaced, so a second call on the
            // same folder succeeds.
            ZipFile.ExtractToDirectory(filename, path, Encoding.UTF8, true);
            // Drops only the last extension, so "client.xml.zip" gives "client.xml". That file
            // must sit at the root of the extracted content.
            filename = Path.GetFileNameWithoutExtension(filename);
            UpdateFile file = new UpdateFile();
            XmlReaderSettings settings = new XmlReaderSettings
            {
                IgnoreWhitespace = true
            };
            using (StreamReader f = File.OpenText(path + "\\" + filename))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ClientMeta));
                // Deserializes into a separate instance, which relies on the public parameterless
                // constructor that XmlSerializer requires. The values are then copied into this
                // object.
                ClientMeta fnew = (ClientMeta)serializer.Deserialize(f);
                ClientName = fnew.ClientName;
                Version = fnew.Version;
                ClientFiles = fnew.ClientFiles;
            }            
        }
    }
}
