namespace Allabex.Svod.DomainObjects.ModelIdentifiers.DataConvert
{
    /// <summary>
    /// What the data conversion screen is opened for: converting the data (in the expert mode: the
    /// screen the wizard hands over to).
    /// </summary>
    public enum DataConvertMode
    {
        Convert,
        ExpertMode
    }
}
