using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

/// <summary>
/// Валидация xml по xsd
/// </summary>
public class XmlValidate
{
	/// <summary>
	/// Xml (который будет валидирован)
	/// </summary>
	public Xml? Xml { get; set; }

	/// <summary>
	/// Путь Xsd (по которому будет валидирован Xml)
	/// </summary>
	public string? Xsd { get; set; }

	/// <summary>
	/// Конструктор пустой. Если используется он - нужно установить Xsd.
	/// </summary>
	public XmlValidate()
	{ }

	/// <summary>
	/// Конструктор
	/// </summary>
	/// <param name="xml"> xml </param>
	/// <param name="xsd"> Путь Xsd </param>
	public XmlValidate(Xml xml, string xsd)
	{
		// The constructor stores both values as given, with no null or path check, so an invalid
		// Xsd path shows up only when validation runs.
		Xml = xml;
		Xsd = xsd;
	}
}
