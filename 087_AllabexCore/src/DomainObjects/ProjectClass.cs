using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// What the application is connected to: the complex and its versions, and who the user is.
    /// </summary>
    [Serializable]
    public class ProjectClass
    {
        /// <summary>
        /// Name of the complex (the application the database belongs to).
        /// </summary>
        public string Name { get; set; }

        public string ComplexVersion { get; set; }

        public string DbVersion { get; set; }

        /// <summary>
        /// Version of the database with its build and patch numbers, as shown in "About".
        /// </summary>
        public string DbFullVersion { get; set; }

        /// <summary>
        /// Specification (edition) of the database, shown beside its version.
        /// </summary>
        public string DbSpecification { get; set; }

        /// <summary>
        /// Version of the server's module xpks01.dll.
        /// </summary>
        public string XpksVersion { get; set; }

        /// <summary>
        /// Support e-mail of the complex (the default one is used when empty).
        /// </summary>
        public string Email { get; set; }

        public string UserName { get; set; }

        public string UserPost { get; set; }

        public string UserInfo { get; set; }

        public string EmailAddress { get; set; }

        /// <summary>
        /// The dealer who serves the complex: name, phone, web site and e-mail.
        /// </summary>
        public string BrokerName { get; set; }

        public string BrokerPhone { get; set; }

        public string BrokerWeb { get; set; }

        public string BrokerEmail { get; set; }

        /// <summary>
        /// Caption of the complex: its name and version.
        /// </summary>
        public string Title
        {
            get { return string.IsNullOrEmpty(ComplexVersion) ? Name : Name + " " + ComplexVersion; }
        }

        /// <summary>
        /// The database the application is set to work with (server, database) and, once
        /// connected, its version; one item per line.
        /// </summary>
        public static string GetDbInfo(ProjectClass projectClass)
        {
            var config = Configuration.SystemSettings.Config;
            var text = string.Format("Сервер БД: {0}{1}База данных: {2}", config.Server, System.Environment.NewLine, config.DataBase);
            if (projectClass != null)
                text += System.Environment.NewLine + "Версия БД: " + projectClass.DbVersion;
            return text;
        }
    }
}
