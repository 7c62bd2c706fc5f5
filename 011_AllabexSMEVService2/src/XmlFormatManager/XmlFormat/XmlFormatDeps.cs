using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat
{
    /// <summary>
    /// Зависимости, необходимые форматам XML.
    /// </summary>
    public class XmlFormatDeps
    {
    }
}
