/*
 * An update target for an application service deployed into a directory; it adds only
 * TargetDirectory, serialized as the directory element, to the common target fields. The copy
 * constructor, which Clone uses, takes the base fields as they are, so Source is shared by
 * reference. Default builds a fresh target with a new ID each time it is read.
 */
using System;
using System.Xml.Serialization;

namespace Allabex.ApplicationUpdate.Mono
{
    [Serializable]
    public class ApplicationServiceUpdateTarget : ApplicationUpdateTarget
    {
        public ApplicationServiceUpdateTarget()
            : base()
        {
        }

        public ApplicationServiceUpdateTarget(ApplicationServiceUpdateTarget other)
            : base(other)
        {
            this.TargetDirectory = other.TargetDirectory;
        }

        [XmlElement("directory")]
        public string TargetDirectory { get; set; }

        /// <summary>
        /// Создать экземпляр со значениес по умолчанию
        /// </summary>
        public static ApplicationServiceUpdateTarget Default
        {
            get
            {
                // The ID is a new GUID written as 32 hex digits without hyphens (format N), so two
                // reads of Default give different IDs.
                return new ApplicationServiceUpdateTarget()
                {
                    ID = Guid.NewGuid().ToString("N"),
                    Name = "ApplicationService",
                    TargetDirectory = @"C:\Inetpub\wwwroot\AppService",
                    Source = ApplicationUpdateSource.Default
                };
            }
        }

        /// <summary>
        /// Имя иконки
        /// </summary>
        [XmlIgnore]
        public override string IconName
        {
            get { return "link"; }
        }

        public override object Clone()
        {
            ApplicationServiceUpdateTarget target = new ApplicationServiceUpdateTarget(this);
            return target;
        }
    }
}
