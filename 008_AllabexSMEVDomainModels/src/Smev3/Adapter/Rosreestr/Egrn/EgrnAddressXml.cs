using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnAddress;
using Allabex.SMEV.XML.Extensions;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
  /// <summary>
  /// Базовый класс для построения адресов ЕГРН
  /// </summary>
  public abstract class EgrnAddressXml<TAddress, TAddressCityBase, TAddressElement, TStreet,
    TAdditionalElement, TSubordinateElement, THouse, TDHouse, TApartment, TDApartment> : IEgrnAddressXml
    where TAddress : class, ITAddress<TAddressElement, TStreet,
      TAdditionalElement, TSubordinateElement, THouse, TDHouse, TApartment, TDApartment>
    where TAddressCityBase : ITAddressCityBase<TAddressElement>
    where TAddressElement : class, ITAddressElement, new()
    where TStreet : class, TAddressElement, new()
    where TAdditionalElement : class, TAddressElement, new()
    where TSubordinateElement : class, TAddressElement, new()
    where THouse : class, ITHouse<TDHouse>, new()
    where TDHouse : struct
    where TApartment : class, ITApartment<TDApartment>, new()
    where TDApartment : struct
  {
    /// <summary>
    /// Each member is a distinct power of two so several can be combined into one mask; a new
    /// member must take the next unused bit (65536) or it will overlap an existing one.
    /// </summary>
    [Flags]
    private enum AdrComponent
    {
      KladrCode = 1,
      Region = 2,
      Autonomy = 4,
      District = 8,
      City = 16,
      UrbanDistrict = 32,
      Locality = 64,
      Street = 128,
      AdditionalElement = 256,
      SubordinateElement = 512,
      House = 1024,
      Building = 2048,
      Structure = 4096,
      Apartment = 8192,
      Other = 16384,
      Note = 32768
    }

    /// <summary>
    /// These values are the keys for both the component masks in GetAdrComponents and the class map
    /// a subclass returns from GetAddressTypesDict. A new member needs an entry in both, or
    /// building that address type throws the unknown-type exception.
    /// </summary>
    protected enum XmlAddressType
    {
      TAddressCity = 1,
      TAddress = 2,
      TAddressCityBorder = 3,
      TAddressLocality = 4,
      TAddressRegion = 5,
      TPersonAddress = 6,
    }

    public abstract string XSD { get; }

    /// <summary>
    /// Supplies the concrete class to create for each address type. Every class in it must be
    /// assignable to the T requested from CreateAddressObject, or the cast in CreateAddress fails
    /// at run time.
    /// </summary>
    protected abstract Dictionary<XmlAddressType, Type> GetAddressTypesDict();

    /// <inheritdoc />
    public async Task<T> CreateAddressObject<T>(Protocol parentProtocol, Smev3OutData outData, DataSet data,
      System.Threading.CancellationToken cancellationToken)
      where T : TAddressCityBase
    {
      // The address kind is read from the data itself, not chosen by the caller, so the same
      // method can yield any of the six shapes.
      var addressType = EgrnAdapter.GetXmlType<XmlAddressType>(data);

      // The instance is created before filling so that its concrete type, not T, decides whether
      // the street-level properties are available.
      var result = CreateAddress<T>(addressType);

      // Filling reads only row 0 of table 0; further rows or tables are ignored.
      FillEgrnAddress(data, result, addressType);

      // All work above is synchronous; the result is only wrapped to satisfy the asynchronous
      // interface, and the cancellation token is not checked.
      return await Task.FromResult(result);
    }

    /// <summary>
    ///   Заполнить данные адреса ЕГРН
    /// </summary>
    /// <param name="data">Данные</param>
    /// <param name="addressBase">Объект адреса ЕГРН</param>
    /// <param name="addressType">Тип адреса</param>
    private static void FillEgrnAddress(DataSet data, TAddressCityBase addressBase, XmlAddressType addressType)
    {
      // This is null when the created class is not a TAddress. That is acceptable only for address
      // types whose mask has no street-level flags. Otherwise SetTAddressComponent throws
      // ArgumentNullException.
      var addressCommon = addressBase as TAddress;

      // The mask limits which parts are written, so an address kind never gets elements its schema
      // does not allow, even when the row has values for them.
      var adrComponents = GetAdrComponents(addressType).GetFlags();

      // These four codes are set for every address type, outside the mask.
      addressBase.OKATO = data.GetCellValue(0, 0, "okato").To<string>();
      addressBase.OKTMO = data.GetCellValue(0, 0, "oktmo").To<string>();
      // Lower-casing keeps the identifier in one case. A null cell stays null because of the
      // null-conditional call.
      addressBase.Fias = data.GetCellValue(0, 0, "fias_code").To<string>()?.ToLower();
      addressBase.PostalCode = data.GetCellValue(0, 0, "postal_code").To<string>();

      foreach (var component in adrComponents)
      {
        // Flags missing from the mask never reach this switch, so their properties keep the
        // defaults set by the constructor.
        switch (component)
        {
          case AdrComponent.KladrCode:
            addressBase.KLADR = data.GetCellValue(0, 0, "kladr_code").To<string>();
            break;
          case AdrComponent.Region:
            addressBase.Region = GetRegion(data);
            break;
          case AdrComponent.Autonomy:
            addressBase.Autonomy = GetAutonomy(data);
            break;
          case AdrComponent.District:
            addressBase.District = GetDistrict(data);
            break;
          case AdrComponent.City:
            addressBase.City = GetCity(data);
            break;
          case AdrComponent.UrbanDistrict:
            addressBase.UrbanDistrict = GetUrbanDistrict(data);
            break;
          case AdrComponent.Locality:
            addressBase.Locality = GetLocality(data);
            break;
          // Everything from street down lives only on TAddress, so these flags are routed to a
          // helper that needs the cast object.
          case AdrComponent.Street:
          case AdrComponent.AdditionalElement:
          case AdrComponent.SubordinateElement:
          case AdrComponent.House:
          case AdrComponent.Building:
          case AdrComponent.Structure:
          case AdrComponent.Apartment:
          case AdrComponent.Other:
          case AdrComponent.Note:
            SetTAddressComponent(addressCommon, data, component);
            break;
        }
      }
    }

    /// <summary>
    /// Задать свойства компонентов адреса ЕГРН уровня TAddress
    /// </summary>
    /// <param name="address">Объект адреса уровня TAddress</param>
    /// <param name="data">Данные</param>
    /// <param name="component">Компонент</param>
    /// <exception cref="ArgumentNullException">
    /// Объект не инициализирован.
    /// </exception>
    private static void SetTAddressComponent(TAddress address, DataSet data, AdrComponent component)
    {
      // Guards against a mask with street-level flags being paired with a created class that is
      // not a TAddress.
      if (address == null)
        throw new ArgumentNullException(nameof(address));

      switch (component)
      {
        case AdrComponent.Street:
          address.Street = GetStreet(data);
          break;
        case AdrComponent.AdditionalElement:
          address.AdditionalElement = GetAdditionalElement(data);
          break;
        case AdrComponent.SubordinateElement:
          address.SubordinateElement = GetSubordinateElement(data);
          break;
        case AdrComponent.House:
          address.House = GetTHouseElement(data, "house");
          break;
        case AdrComponent.Building:
          address.Building = GetTHouseElement(data, "building");
          break;
        case AdrComponent.Structure:
          address.Structure = GetTHouseElement(data, "structure");
          break;
        case AdrComponent.Apartment:
          address.Apartment = GetTApartmentElement(data, "apartment");
          break;
        case AdrComponent.Other:
          address.Other = data.GetCellValue(0, 0, "other").To<string>();
          break;
        case AdrComponent.Note:
          address.Note = data.GetCellValue(0, 0, "note").To<string>();
          break;
      }
    }

    /// <summary>
    /// Создать экземпляр типа адреса
    /// </summary>
    /// <param name="addressType">Тип адреса</param>
    /// <typeparam name="T">Тип адреса</typeparam>
    /// <returns>Экземпляр типа адреса</returns>
    private T CreateAddress<T>(XmlAddressType addressType)
      where T : TAddressCityBase =>
      (T) EgrnAdapter.CreateInstance(GetAddressType(addressType));

    /// <summary>
    ///   Получить квартиру по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <param name="component">Компонент</param>
    /// <returns>Квартира</returns>
    private static TApartment GetTApartmentElement(DataSet data, string component)
    {
      // For "apartment" this reads the columns "apartment_type_code" and "apartment_value".
      var typeCode = component + "_type_code";
      var value = component + "_value";
      var apValue = data.GetCellValue(0, 0, value).To<string>();

      // With no value, no apartment element is produced at all, and the type code is not read even
      // if it is filled in.
      if (string.IsNullOrWhiteSpace(apValue))
        return null;

      // The type code is matched against the XmlEnum names of TDApartment, which is non-nullable
      // here, unlike the house type below.
      var apType = data.GetCellValue(0, 0, typeCode).To<string>().GetEnumValueByXmlEnumValue<TDApartment>();

      return new TApartment {Type = apType, Name = apValue};
    }

    /// <summary>
    ///   Получить дом по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <param name="component">Компонент</param>
    /// <returns>Дом</returns>
    private static THouse GetTHouseElement(DataSet data, string component)
    {
      // For "house" this reads "house_type_code" and "house_value". Building and structure use the
      // same column pattern with their own prefix.
      var typeCode = component + "_type_code";
      var value = component + "_value";
      var housValue = data.GetCellValue(0, 0, value).To<string>();

      // A blank value drops the whole element, whatever the type code holds.
      if (string.IsNullOrWhiteSpace(housValue))
        return null;

      // A nullable enum is requested, so a house can be created with no type.
      var housType = data.GetCellValue(0, 0, typeCode).To<string>().GetEnumValueByXmlEnumValue<TDHouse?>();

      return new THouse {Type = housType, Value = housValue};
    }

    /// <summary>
    ///   Получить <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <returns>Подчиненные объеты - <see cref="ITAddressElement" /></returns>
    private static TSubordinateElement GetSubordinateElement(DataSet data)
    {
      // Reads the columns with the prefix "subordinate_element".
      return GetTAddressElement<TSubordinateElement>(data, "subordinate_element");
    }

    /// <summary>
    ///   Получить <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <returns>Дополнительные элементы - <see cref="ITAddressElement" /></returns>
    private static TAdditionalElement GetAdditionalElement(DataSet data)
    {
      // Reads the columns with the prefix "additional_element".
      return GetTAddressElement<TAdditionalElement>(data, "additional_element");
    }

    /// <summary>
    ///   Получить <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <returns>Улица - <see cref="ITAddressElement" /></returns>
    private static TStreet GetStreet(DataSet data)
    {
      return GetTAddressElement<TStreet>(data, "street");
    }

    /// <summary>
    ///   Получить <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <returns>Населенный пункт - <see cref="ITAddressElement" /></returns>
    private static TAddressElement GetLocality(DataSet data)
    {
      return GetTAddressElement<TAddressElement>(data, "locality");
    }

    /// <summary>
    ///   Получить <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <returns>Городской район - <see cref="ITAddressElement" /></returns>
    private static TAddressElement GetUrbanDistrict(DataSet data)
    {
      return GetTAddressElement<TAddressElement>(data, "urban_district");
    }

    /// <summary>
    ///   Получить <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <returns>Город - <see cref="ITAddressElement" /></returns>
    private static TAddressElement GetCity(DataSet data)
    {
      return GetTAddressElement<TAddressElement>(data, "city");
    }

    /// <summary>
    ///   Получить <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <returns>Район - <see cref="ITAddressElement" /></returns>
    private static TAddressElement GetDistrict(DataSet data)
    {
      return GetTAddressElement<TAddressElement>(data, "district");
    }

    /// <summary>
    ///   Получить <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <returns>Автономный округ - <see cref="ITAddressElement" /></returns>
    private static TAddressElement GetAutonomy(DataSet data)
    {
      return GetTAddressElement<TAddressElement>(data, "autonomy");
    }

    /// <summary>
    ///   Получить <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <returns>Регион - <see cref="ITAddressElement" /></returns>
    private static TAddressElement GetRegion(DataSet data)
    {
      return GetTAddressElement<TAddressElement>(data, "region");
    }

    /// <summary>
    ///   Получить объект из элемента адреса <see cref="ITAddressElement" /> по указанному компоненту из
    ///   <param name="data" />
    /// </summary>
    /// <param name="data"><see cref="DataSet" /> Адреса из которого будет получен результат</param>
    /// <param name="component">Компонент</param>
    /// <returns>Объект типа <see cref="ITAddressElement" /></returns>
    private static T GetTAddressElement<T>(DataSet data, string component)
      where T : class, ITAddressElement, new()
    {
      // This check only runs for the name-based elements; the house and apartment readers
      // dereference data without one.
      if (data == null)
        throw new ArgumentNullException(nameof(data));

      // The component is the column-name prefix, so a blank one would make every column lookup
      // meaningless.
      if (string.IsNullOrWhiteSpace(component))
        throw new ArgumentNullException(nameof(component));

      // For "street" the columns are "street_code", "street_type" and "street_name".
      var code = component + "_code";
      var type = component + "_type";
      var name = component + "_name";

      var adrCode = data.GetCellValue(0, 0, code).To<string>();
      var adrType = data.GetCellValue(0, 0, type).To<string>();
      var adrName = data.GetCellValue(0, 0, name).To<string>();

      // The element is dropped only when all three parts are blank. If any one is present, the
      // element is built and the blank parts are kept as they are.
      if (string.IsNullOrWhiteSpace(adrCode) &&
          string.IsNullOrWhiteSpace(adrType) &&
          string.IsNullOrWhiteSpace(adrName))
      {
        return null;
      }

      // The cells are read a second time. They hold the same values as adrCode, adrType and
      // adrName above.
      return new T
      {
        Code = data.GetCellValue(0, 0, code).To<string>(),
        Type = data.GetCellValue(0, 0, type).To<string>(),
        Name = data.GetCellValue(0, 0, name).To<string>()
      };
    }

    /// <summary>
    /// Получить компоненты для заполнения.
    /// </summary>
    /// <param name="addressType">Тип адреса</param>
    /// <returns>Компоненты для заполнения</returns>
    /// <exception cref="Exception">Неизвестный тип адреса</exception>
    private static AdrComponent GetAdrComponents(XmlAddressType addressType)
    {
      // The table is rebuilt on every call. TAddress and TPersonAddress get every component.
      // TAddressCityBorder is the only one besides TAddressRegion without the KLADR code, and
      // TAddressRegion gets the region alone.
      var dict = new Dictionary<XmlAddressType, AdrComponent>
      {
        {
          XmlAddressType.TAddressCity, AdrComponent.KladrCode |
                                       AdrComponent.Region |
                                       AdrComponent.Autonomy |
                                       AdrComponent.District |
                                       AdrComponent.City |
                                       AdrComponent.UrbanDistrict |
                                       AdrComponent.Locality
        },
        {
          XmlAddressType.TAddress, AdrComponent.KladrCode |
                                   AdrComponent.Region |
                                   AdrComponent.Autonomy |
                                   AdrComponent.District |
                                   AdrComponent.City |
                                   AdrComponent.UrbanDistrict |
                                   AdrComponent.Locality |
                                   AdrComponent.Street |
                                   AdrComponent.AdditionalElement |
                                   AdrComponent.SubordinateElement |
                                   AdrComponent.House |
                                   AdrComponent.Building |
                                   AdrComponent.Structure |
                                   AdrComponent.Apartment |
                                   AdrComponent.Other |
                                   AdrComponent.Note
        },
        {
          XmlAddressType.TAddressCityBorder, AdrComponent.Region |
                                             AdrComponent.Autonomy |
                                             AdrComponent.District |
                                             AdrComponent.City
        },
        {
          XmlAddressType.TAddressLocality, AdrComponent.Region |
                                           AdrComponent.Autonomy |
                                           AdrComponent.District |
                                           AdrComponent.City |
                                           AdrComponent.UrbanDistrict |
                                           AdrComponent.Locality
        },
        {
          XmlAddressType.TAddressRegion, AdrComponent.Region
        },
        {
          XmlAddressType.TPersonAddress, AdrComponent.KladrCode |
                                         AdrComponent.Region |
                                         AdrComponent.Autonomy |
                                         AdrComponent.District |
                                         AdrComponent.City |
                                         AdrComponent.UrbanDistrict |
                                         AdrComponent.Locality |
                                         AdrComponent.Street |
                                         AdrComponent.AdditionalElement |
                                         AdrComponent.SubordinateElement |
                                         AdrComponent.House |
                                         AdrComponent.Building |
                                         AdrComponent.Structure |
                                         AdrComponent.Apartment |
                                         AdrComponent.Other |
                                         AdrComponent.Note
        }
      };

      // An address type missing from this table stops filling with an exception instead of
      // producing an empty address.
      if (dict.TryGetValue(addressType, out var value))
      {
        return value;
      }

      throw GetUnknownAddressTypeException(addressType);
    }

    /// <summary>
    /// Получить тип адреса
    /// </summary>
    /// <param name="addressType">Тип адреса из xsd</param>
    /// <returns>Тип класса</returns>
    /// <exception cref="Exception">Неизвестный тип адреса</exception>
    private Type GetAddressType(XmlAddressType addressType)
    {
      // Unlike the component masks, this map comes from the subclass, so the two can disagree
      // about which address types are supported.
      if (GetAddressTypesDict().TryGetValue(addressType, out var value))
      {
        return value;
      }

      throw GetUnknownAddressTypeException(addressType);
    }

    /// <summary>
    /// Both lookups report an unsupported address type through this one exception, so the message
    /// is the same whichever map lacks the entry.
    /// </summary>
    private static Exception GetUnknownAddressTypeException(XmlAddressType addressType)
    {
      return new Exception($"Неизвестный тип адреса {addressType}.");
    }
  }
}
