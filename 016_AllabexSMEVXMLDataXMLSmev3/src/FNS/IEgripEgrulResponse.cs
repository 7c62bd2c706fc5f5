/*
 * Contract for responses carrying one untyped Item and ИдДок.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS;

public interface IEgripEgrulResponse
{
    object Item { get; set; }
    string ИдДок { get; set; }
}
