/*
 * Parses a comma-separated address string into fixed positional fields: country, index, region,
 * district, city, settlement, street, house, building, flat and room. The region item is split on
 * spaces into a name and a type, and the name is looked up in the static Regions table to fill its
 * OKTMO and OKATO codes. The district, city, settlement and street items each go through
 * AddressElement, which separates a type abbreviation from the value. The remaining items are
 * copied as split.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.SMU.DomainObjects
{
	[Serializable]
	public class AddressResult : BaseResult
	{
		public class RegionClass
		{
			public string OKATO;
			public string OKTMO;
			public string Name;
		}

		/// <summary>
		/// Lookup table for GetRegion. Each entry pairs a name, compared against the first word of
		/// the region item, with the codes copied into RegionOktmo and RegionOkato. The list is
		/// public and static, so any change to it affects every instance.
		/// </summary>
		public static List<RegionClass> Regions = new List<RegionClass>
		{
			new RegionClass {OKTMO = "01", OKATO = "79", Name = "Адыгея"},
			new RegionClass {OKTMO = "02", OKATO = "80", Name = "Башкортостан"},
			new RegionClass {OKTMO = "03", OKATO = "81", Name = "Бурятия"},
			new RegionClass {OKTMO = "04", OKATO = "84", Name = "Алтай"},
			new RegionClass {OKTMO = "05", OKATO = "82", Name = "Дагестан"},
			new RegionClass {OKTMO = "06", OKATO = "26", Name = "Ингушетия"},
			new RegionClass {OKTMO = "07", OKATO = "83", Name = "Кабардино-Балкарская"},
			new RegionClass {OKTMO = "08", OKATO = "85", Name = "Калмыкия"},
			new RegionClass {OKTMO = "09", OKATO = "91", Name = "Карачаево-Черкесская"},
			new RegionClass {OKTMO = "10", OKATO = "86", Name = "Карелия"},
			new RegionClass {OKTMO = "11", OKATO = "87", Name = "Коми"},
			new RegionClass {OKTMO = "12", OKATO = "88", Name = "Марий Эл"},
			new RegionClass {OKTMO = "13", OKATO = "89", Name = "Мордовия"},
			new RegionClass {OKTMO = "14", OKATO = "98", Name = "Якутия"},
			new RegionClass {OKTMO = "15", OKATO = "90", Name = "Северная Осетия-Алания"},
			new RegionClass {OKTMO = "16", OKATO = "92", Name = "Татарстан"},
			new RegionClass {OKTMO = "17", OKATO = "93", Name = "Тыва"},
			new RegionClass {OKTMO = "18", OKATO = "94", Name = "Удмуртская"},
			new RegionClass {OKTMO = "19", OKATO = "95", Name = "Хакасия"},
			new RegionClass {OKTMO = "20", OKATO = "96", Name = "Чеченская"},
			new RegionClass {OKTMO = "21", OKATO = "97", Name = "Чувашия"},
			new RegionClass {OKTMO = "22", OKATO = "01", Name = "Алтайский"},
			new RegionClass {OKTMO = "23", OKATO = "03", Name = "Краснодарский"},
			new RegionClass {OKTMO = "24", OKATO = "04", Name = "Красноярский"},
			new RegionClass {OKTMO = "25", OKATO = "05", Name = "Приморский"},
			new RegionClass {OKTMO = "26", OKATO = "07", Name = "Ставропольский"},
			new RegionClass {OKTMO = "27", OKATO = "08", Name = "Хабаровский"},
			new RegionClass {OKTMO = "28", OKATO = "10", Name = "Амурская"},
			new RegionClass {OKTMO = "29", OKATO = "11", Name = "Архангельская"},
			new RegionClass {OKTMO = "30", OKATO = "12", Name = "Астраханская"},
			new RegionClass {OKTMO = "31", OKATO = "14", Name = "Белгородская"},
			new RegionClass {OKTMO = "32", OKATO = "15", Name = "Брянская"},
			new RegionClass {OKTMO = "33", OKATO = "17", Name = "Владимирская"},
			new RegionClass {OKTMO = "34", OKATO = "18", Name = "Волгоградская"},
			new RegionClass {OKTMO = "35", OKATO = "19", Name = "Вологодская"},
			new RegionClass {OKTMO = "36", OKATO = "20", Name = "Воронежская"},
			new RegionClass {OKTMO = "37", OKATO = "24", Name = "Ивановская"},
			new RegionClass {OKTMO = "38", OKATO = "25", Name = "Иркутская"},
			new RegionClass {OKTMO = "39", OKATO = "27", Name = "Калининградская"},
			new RegionClass {OKTMO = "40", OKATO = "29", Name = "Калужская"},
			new RegionClass {OKTMO = "41", OKATO = "30", Name = "Камчатский"},
			new RegionClass {OKTMO = "42", OKATO = "32", Name = "Кемеровская"},
			new RegionClass {OKTMO = "43", OKATO = "33", Name = "Кировская"},
			new RegionClass {OKTMO = "44", OKATO = "34", Name = "Костромская"},
			new RegionClass {OKTMO = "45", OKATO = "37", Name = "Курганская"},
			new RegionClass {OKTMO = "46", OKATO = "38", Name = "Курская"},
			new RegionClass {OKTMO = "47", OKATO = "41", Name = "Ленинградская"},
			new RegionClass {OKTMO = "48", OKATO = "42", Name = "Липецкая"},
			new RegionClass {OKTMO = "49", OKATO = "44", Name = "Магаданская"},
			new RegionClass {OKTMO = "50", OKATO = "46", Name = "Московская"},
			new RegionClass {OKTMO = "51", OKATO = "47", Name = "Мурманская"},
			new RegionClass {OKTMO = "52", OKATO = "22", Name = "Нижегородская"},
			new RegionClass {OKTMO = "53", OKATO = "49", Name = "Новгородская"},
			new RegionClass {OKTMO = "54", OKATO = "50", Name = "Новосибирская"},
			new RegionClass {OKTMO = "55", OKATO = "52", Name = "Омская"},
			new RegionClass {OKTMO = "56", OKATO = "53", Name = "Оренбургская"},
			new RegionClass {OKTMO = "57", OKATO = "54", Name = "Орловская"},
			new RegionClass {OKTMO = "58", OKATO = "56", Name = "Пензенская"},
			new RegionClass {OKTMO = "59", OKATO = "57", Name = "Пермский"},
			new RegionClass {OKTMO = "60", OKATO = "58", Name = "Псковская"},
			new RegionClass {OKTMO = "61", OKATO = "60", Name = "Ростовская"},
			new RegionClass {OKTMO = "62", OKATO = "61", Name = "Рязанская"},
			new RegionClass {OKTMO = "63", OKATO = "36", Name = "Самарская"},
			new RegionClass {OKTMO = "64", OKATO = "63", Name = "Саратовская"},
			new RegionClass {OKTMO = "65", OKATO = "64", Name = "Сахалинская"},
			new RegionClass {OKTMO = "66", OKATO = "65", Name = "Свердловская"},
			new RegionClass {OKTMO = "67", OKATO = "66", Name = "Смоленская"},
			new RegionClass {OKTMO = "68", OKATO = "68", Name = "Тамбовская"},
			new RegionClass {OKTMO = "69", OKATO = "28", Name = "Тверская"},
			new RegionClass {OKTMO = "70", OKATO = "69", Name = "Томская"},
			new RegionClass {OKTMO = "71", OKATO = "70", Name = "Тульская"},
			new RegionClass {OKTMO = "72", OKATO = "71", Name = "Тюменская"},
			new RegionClass {OKTMO = "73", OKATO = "73", Name = "Ульяновская"},
			new RegionClass {OKTMO = "74", OKATO = "75", Name = "Челябинская"},
			new RegionClass {OKTMO = "75", OKATO = "76", Name = "Забайкальский"},
			new RegionClass {OKTMO = "76", OKATO = "78", Name = "Ярославская"},
			new RegionClass {OKTMO = "77", OKATO = "45", Name = "Москва"},
			new RegionClass {OKTMO = "78", OKATO = "40", Name = "Санкт-Петербург"},
			new RegionClass {OKTMO = "79", OKATO = "99", Name = "Еврейская"},
			new RegionClass {OKTMO = "83", OKATO = "111", Name = "Ненецкий"},
			new RegionClass {OKTMO = "86", OKATO = "711", Name = "Ханты-Мансийский"},
			new RegionClass {OKTMO = "87", OKATO = "77", Name = "Чукотский"},
			new RegionClass {OKTMO = "89", OKATO = "7114", Name = "Ямало-Ненецкий"}
		};

		/// <summary>
		/// Not assigned by the parsing constructor.
		/// </summary>
		public int LinkAdr;
		public string Country;
		public string Index;
		public string Region;
		/// <summary>
		/// RegionOktmo and RegionOkato stay null unless GetRegion finds the region name.
		/// </summary>
		public string RegionOktmo;
		public string RegionOkato;
		public string RegionType;
		public string Rayon;
		public string RayonType;
		public string City;
		public string CityType;
		public string Npunkt;
		public string NpunktType;
		public string Street;
		public string StreetType;
		public string Corp;
		public string House;
		public string Flat;
		public string Room;
		/// <summary>
		/// Holds the unparsed input exactly as given.
		/// </summary>
		public string AdrStr;
		public AddressResult()
		{
		}

		/// <summary>
		/// Each position is fixed, so an empty item must still keep its comma. An item that is
		/// missing, empty or whitespace leaves its field null. For example, "Россия, 123456,
		/// Московская обл, , г Химки, , ул Ленина, 5, , 12" gives Region "Московская" (OKTMO "50",
		/// OKATO "46"), RegionType "обл", City "Химки" with CityType "г", and Street "Ленина" with
		/// StreetType "ул". Rayon, Npunkt and Corp stay null. A null adr throws at Split.
		/// </summary>
		public AddressResult(string adr)
		{
			AdrStr = adr;
			var elements = adr.Split(',');
			if (elements.Length == 0)
			{
				return;
			}
			//Страна
			if (elements.Length >= 1 && !string.IsNullOrWhiteSpace(elements[0]))
			{
				// Country, Index, House, Corp, Flat and Room are stored untrimmed, so the space
				// after a comma stays, as in " 123456".
				Country = elements[0];
			}
			//Индекс
			if (elements.Length >= 2 && !string.IsNullOrWhiteSpace(elements[1]))
			{
				Index = elements[1];
			}
			//Область и тип области
			if (elements.Length >= 3 && !string.IsNullOrWhiteSpace(elements[2]))
			{
				// The region item is trimmed first, since commas are usually followed by spaces and
				// elemParts[0] would otherwise be empty.
				var elemParts = elements[2].Trim().Split(' ');
				if (elemParts.Length >= 1)
				{
					// Only the first word is taken as the name and looked up. The second word
					// becomes RegionType, and any further words are dropped.
					Region = elemParts[0];
					var reg = GetRegion(Region);
					if (reg != null)
					{
						RegionOktmo = reg.OKTMO;
						RegionOkato = reg.OKATO;
					}
				}
				if (elemParts.Length >= 2)
				{
					RegionType = elemParts[1];
				}
			}
			//Район и тип района
			if (elements.Length >= 4 && !string.IsNullOrWhiteSpace(elements[3]))
			{
				// The type may come from the first or the last word, so both "р-н Ленинский" and
				// "Ленинский р-н" give RayonType "р-н". When neither word matches, RayonType is
				// null.
				var element = new AddressElement(elements[3]);
				RayonType = element.Type;
				Rayon = element.Value;
			}
			//город и тип города
			if (elements.Length >= 5 && !string.IsNullOrWhiteSpace(elements[4]))
			{
				var element = new AddressElement(elements[4]);
				CityType = element.Type;
				City = element.Value;
			}
			//Нас.пункт и тип нас.пункта
			if (elements.Length >= 6 && !string.IsNullOrWhiteSpace(elements[5]))
			{
				var element = new AddressElement(elements[5]);
				NpunktType = element.Type;
				Npunkt = element.Value;
			}
			//Улица и тип улицы
			if (elements.Length >= 7 && !string.IsNullOrWhiteSpace(elements[6]))
			{
				var element = new AddressElement(elements[6]);
				StreetType = element.Type;
				Street = element.Value;
			}
			//Дом
			if (elements.Length >= 8 && !string.IsNullOrWhiteSpace(elements[7]))
			{
				House = elements[7];
			}
			//Корп.
			if (elements.Length >= 9 && !string.IsNullOrWhiteSpace(elements[8]))
			{
				Corp = elements[8];
			}
			//кв.
			if (elements.Length >= 10 && !string.IsNullOrWhiteSpace(elements[9]))
			{
				Flat = elements[9];
			}
			//комн.
			if (elements.Length >= 11 && !string.IsNullOrWhiteSpace(elements[10]))
			{
				Room = elements[10];
			}
		}

		/// <summary>
		/// Uses exact, case-sensitive equality on Name and returns null when no entry matches. It
		/// reads only the static list, not instance state.
		/// </summary>
		public RegionClass GetRegion(string regionName)
		{
			return Regions.FirstOrDefault(region => region.Name == regionName);
		}
	}
}
