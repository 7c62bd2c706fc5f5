/*
 * Describes where updates come from, selected by Type: an update server, a database, or a file
 * server path. It can be built from UpdateParams, and ConnParams returns the connection object
 * that matches Type. The database connection lives in a DbConnectionStringBuilder that is not
 * serialized; its text is stored through the ConnectionString property instead.
 */
using System;
using System.Data.Common;
using System.Xml.Serialization;
using System.IO;
using Allabex.WCF.Common;

namespace Allabex.ApplicationUpdate.Mono
{
    [Serializable]
    public class ApplicationUpdateSource : ICloneable
    {
        /// <summary>
        /// Defaults to UpdateServer, which also applies when the XML has no type attribute.
        /// </summary>
        private UpdateSourceType m_type = UpdateSourceType.UpdateServer;

        public ApplicationUpdateSource()
            : base()
        {
        }

        public ApplicationUpdateSource(UpdateParams updateParams)
        {
            Type = updateParams.UpdateSourceType;

            if (updateParams.ConnectionParams != null)
                UpdateServerConnectionParams = (ConnectionParams)updateParams.ConnectionParams.Clone();
            if (updateParams.DbConnectionParams != null)
            {
                // Keys are copied into the builder one by one; the ConnectionString property later
                // reads them back as text.
                foreach (System.Collections.Generic.KeyValuePair<string, object> item in updateParams.DbConnectionParams)
                {
                    DBConnectionStringBuilder.Add(item.Key, item.Value);
                }
            }
            if (updateParams.DirectoryConnectionParams != null)
                FileServerPath = updateParams.DirectoryConnectionParams.FullName;
        }

        /// <summary>
        /// Создать экземпляр со значениями по умолчанию
        /// </summary>
        public static ApplicationUpdateSource Default
        {
            get
            {
                // Each read returns a new source pointing at a local update service on port 80
                // with a Timeout of 60.
                return new ApplicationUpdateSource()
                {
                    Type = UpdateSourceType.UpdateServer,
                    UpdateServerConnectionParams = new ConnectionParams("http://localhost/updateservice/") { Address = { Port = 80 }, Timeout = 60 }
                };
            }
        }

        [XmlAttribute("type")]
        public UpdateSourceType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        [XmlElement("connectionString")]
        public string ConnectionString
        {
            // The DBConnectionStringBuilder getter creates the builder on demand, so reading this
            // never finds a null builder.
            get { return DBConnectionStringBuilder.ConnectionString; }
            set { DBConnectionStringBuilder.ConnectionString = value; }
        }

        [NonSerialized]
        private DbConnectionStringBuilder m_builder;
        [XmlIgnore]
        public DbConnectionStringBuilder DBConnectionStringBuilder
        {
            get { return m_builder ?? (m_builder = new DbConnectionStringBuilder()); }
            set { m_builder = value; }
        }

        [XmlElement("path")]
        public string FileServerPath { get; set; }

        [XmlElement("connectionParams")]
        public ConnectionParams UpdateServerConnectionParams { get; set; }

        [XmlIgnore]
        public object ConnParams
        {
            get
            {
                switch (Type)
                {
                    case UpdateSourceType.UpdateServer: return UpdateServerConnectionParams;
                    case UpdateSourceType.DbServer: return DBConnectionStringBuilder;
                    // Creates a new DirectoryInfo on each read; a null FileServerPath throws here.
                    case UpdateSourceType.FileServer: return new DirectoryInfo(FileServerPath);
                    default: throw new NotImplementedException("Неизвестный источник обновлений.");
                }
            }
        }

        public object Clone()
        {
            // ConnectionString is copied as text, so the clone gets its own builder.
            // UpdateServerConnectionParams is shared by reference, whereas the constructor from
            // UpdateParams clones it.
            ApplicationUpdateSource source = new ApplicationUpdateSource
            {
                Type = Type,

                ConnectionString = ConnectionString,
                FileServerPath = FileServerPath,
                UpdateServerConnectionParams = UpdateServerConnectionParams
            };
            return source;
        }
    }
}
