/*
 * Splits one address item such as "ул. Ленина" into a type abbreviation and a value. The
 * constructor splits the trimmed text on spaces and tests the first word, then the last, against a
 * fixed abbreviation list. Before the test, dots are removed and "дом" becomes "д". The property
 * setters apply the same normalizing and trimming to every assignment.
 */
using System;
using System.Linq;

namespace Allabex.SMU.DomainObjects
{
	[Serializable]
	public class AddressElement
	{
		/// <summary>
		/// Matched with Contains after dots are stripped, so entries carry no dots. Matching is
		/// case-sensitive, which is why both "гск" and "ГСК" appear.
		/// </summary>
		private static readonly string[] AddressElementTypes = { "г", "пгт", "рп", "кп", "дп", "с/с",
			"с/а", "с/о", "волость", "п/о", "тер", "сумон", "с/пос", "с/мо","массив","п", "р-н","у",
			"тер", "кожуун", "АО", "с/с", "аллея", "б-р", "въезд", "дор", "жт", "заезд", "кв-л", "км", "кольцо",
			"линия", "наб", "остров", "парк", "пер", "переезд", "пл", "пл-ка", "проезд", "пр-кт", "просек", "проселок",
			"проулок", "сад", "сквер", "стр", "тер", "тракт", "туп", "ул", "уч-к", "ш", "аал", "аул", "высел", "городок",
			"д", "ж/д_будка", "ж/д_казарм", "ж/д_оп", "ж/д_пост", "ж/д_рзд", "ж/д_ст", "казарма", "м", "мкр", "нп", "платф",
			"п", "п/о", "п/р", "п/ст", "полустанок", "починок", "рзд", "с", "сл", "ст", "х", "ж/д_платф", "арбан", "спуск",
			"канал", "гск","снт","лпх", "проток", "коса", "вал", "ферма", "мост", "ряды", "а/я", "берег", "просека", "бугор", "протока",
			"зона", "д", "ГСК", "казарма", "уч", "вл", "бокс", "в/ч", "сооружение", "корп", "уч", "гараж", "строение", "строен",
			"блок", "литера", "пом", "к", "кв" };

		private string m_type;

		private string m_value;

		public string Type
		{
			get
			{
				return m_type;
			}
			set
			{
				// Stored normalized, so assigning "ул." yields "ул".
				m_type = NormalizeElementType(value);
			}
		}

		public string Value
		{
			get
			{
				return m_value;
			}
			set
			{
				// Assigning null throws, because Trim is called on it.
				m_value = value.Trim();
			}
		}

		public AddressElement()
		{
			Type = string.Empty;
			Value = string.Empty;
		}

		public AddressElement(string addressElement)
		{
			addressElement = addressElement.Trim();
			var elements = addressElement.Split(' ');
			// Split(' ') on text without a space gives one element, so a single word such as
			// "Химки" becomes the Value. Type then stays null, since this constructor never
			// assigns it.
			switch (elements.Length)
			{
				case 0:
				case 1:
					Value = addressElement;
					break;
				default:
					// The first word wins over the last. For "ул. Ленина", Type becomes "ул" and
					// Value is " Ленина", which the setter trims to "Ленина".
					if (AddressElementTypes.Contains(NormalizeElementType(elements[0])))
					{
						Type = elements[0];
						Value = addressElement.Substring(elements[0].Length,
								 addressElement.Length - elements[0].Length);
						break;
					}
					// For "Ленинский р-н", the first word fails and the last matches, giving Type
					// "р-н" and Value "Ленинский".
					if (AddressElementTypes.Contains(NormalizeElementType(elements[elements.Length - 1])))
					{
						Type = elements[elements.Length - 1];
						Value = addressElement.Substring(0, addressElement.Length - elements[elements.Length - 1].Length);
						break;
					}
					Value = addressElement;
					break;
			}
		}

		/// <summary>
		/// Removes dots and surrounding spaces and turns "дом" into "д"; only type text passes
		/// through it, so values keep their dots.
		/// </summary>
		private static string NormalizeElementType(string type)
		{
			if (type.Replace(".", string.Empty).Trim() == "дом")
				return "д";
			return type.Replace(".", string.Empty).Trim();
		}
	}
}
