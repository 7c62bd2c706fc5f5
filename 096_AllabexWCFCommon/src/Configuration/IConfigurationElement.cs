namespace Allabex.WCF.Common.Configuration
{
    /// <summary>
    /// A configuration element that can copy itself.
    /// </summary>
    public interface IConfigurationElement
    {
        void CopyTo(ConfigurationElementBase settings);

        ConfigurationElementBase Copy();
    }
}
