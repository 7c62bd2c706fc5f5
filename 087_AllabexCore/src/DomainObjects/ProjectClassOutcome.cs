using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The complex (application) a database belongs to: its id, name and version, and the
    /// database's own version.
    /// </summary>
    [Serializable]
    public class ProjectClassOutcome
    {
        public int ComplexId { get; set; }

        public string ComplexName { get; set; }

        /// <summary>
        /// Version of the complex; list caches are kept per this version.
        /// </summary>
        public Version ComplexVersion { get; set; }

        public string DbVersion { get; set; }

        /// <summary>
        /// Reports of the complex are printed from their settings XML.
        /// </summary>
        public bool UseReportXml { get; set; }

        /// <summary>
        /// Full name and post of the signed-in user.
        /// </summary>
        public string UserName { get; set; }

        public string UserPost { get; set; }

        /// <summary>
        /// Name of the signed-in user (the full name, <see cref="UserName"/>).
        /// </summary>
        public string Name => UserName;
    }
}
