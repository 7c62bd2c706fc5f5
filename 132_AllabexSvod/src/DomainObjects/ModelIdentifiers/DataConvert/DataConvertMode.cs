namespace Allabex.Svod.DomainObjects.ModelIdentifiers.DataConvert
{
    /// <summary>
    /// What the data conversion screen is opened for: converting the data.
    /// </summary>
    public enum DataConvertMode
    {
        Convert
    }
}
