/*
 * Extends the database element with a required integer processing interval whose declared default
 * is 0.
 */
using System.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration.Smev2
{
    public class Smev2Element : DbConfigurationElement
    {
        private const string ProcessingIntervalProperty = "processingInterval";

        [ConfigurationProperty(ProcessingIntervalProperty, IsRequired = true, DefaultValue = 0)]
        public int ProcessingInterval
        {
            get { return (int)this[ProcessingIntervalProperty]; }
            set { this[ProcessingIntervalProperty] = value; }
        }
    }
}
