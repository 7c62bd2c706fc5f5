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

        public string UserName { get; set; }

        public string UserPost { get; set; }

        public string UserInfo { get; set; }

        public string EmailAddress { get; set; }
    }
}
