
namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Адрес
/// </summary>
public interface IEgrnAddressXml
{
    /// <summary>
    /// Схема xml
    /// </summary>
    string XSD { get; }
}
