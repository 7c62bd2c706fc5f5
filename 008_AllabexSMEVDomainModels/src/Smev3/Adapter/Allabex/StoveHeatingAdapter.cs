/*
 * Builds the response to a stove-heating request from the first row of the outgoing response data.
 * The version column picks either the v1_0_0 or the v1_0_1 generated message types. Both are
 * filled in the same shape, then the fields shared through IStoveHeatingResponseType are set once,
 * and the XML is paired with the schema of the same version for validation. The generic address
 * helpers let one piece of code fill the address types of either version.
 */
using System.Data;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_0;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating.StoveHeatingHelper;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.ALLABEX
{
    /// <summary>
    /// Адаптер ответа на запрос о печном отоплении: здание по адресу запроса (столбцы adr_*, как их
    /// сохраняет запрос) с площадью печного отопления (столбец area), в версии сообщения запроса
    /// (столбец version: v1_0_0 или v1_0_1).
    /// </summary>
    public class StoveHeatingAdapter(Smev3AdapterDeps deps) : Smev3Adapter(deps)
    {
        protected override async Task<XmlValidate> GetResponseXmlAsync(Smev3OutRespData outData, CancellationToken cancellationToken)
        {
            DataRow row = outData.FirstRow;
            string versionText = row["version"].To<string>();
            // The version text is matched against the descriptions of the StoveHeatingVersion
            // members. A value that matches none throws UnexpectedValueException before any part
            // of the response is built.
            if (!versionText.TryGetEnumByDescription(out StoveHeatingVersion version))
            {
                throw new UnexpectedValueException($"Неизвестная версия сообщения о печном отоплении \"{versionText}\".");
            }

            // ByVersion runs only the factory for the parsed version. The two branches differ only
            // in the generated namespace, so a change to the columns read must be made in both.
            IStoveHeatingResponseType response = version.ByVersion<IStoveHeatingResponseType>(
                () => new StoveHeating_v1_0_0.StoveHeatingResponseType
                {
                    Building = new StoveHeatingTypes_v1_0_0.BuildingType
                    {
                        Address = GetAddress<StoveHeatingTypes_v1_0_0.AddressType, StoveHeatingTypes_v1_0_0.AddressRegionType, StoveHeatingTypes_v1_0_0.AddressElementType>(row),
                        StoveHeating = new StoveHeatingTypes_v1_0_0.StoveHeatingType { Area = row["area"].To<decimal>() }
                    }
                },
                () => new StoveHeating_v1_0_1.StoveHeatingResponseType
                {
                    Building = new StoveHeatingTypes_v1_0_1.BuildingType
                    {
                        Address = GetAddress<StoveHeatingTypes_v1_0_1.AddressType, StoveHeatingTypes_v1_0_1.AddressRegionType, StoveHeatingTypes_v1_0_1.AddressElementType>(row),
                        StoveHeating = new StoveHeatingTypes_v1_0_1.StoveHeatingType { Area = row["area"].To<decimal>() }
                    }
                });
            // Request ID, OKTMO and ISC are set after the version switch, through the interface,
            // so both versions get them from one place.
            response.RequestID = row["req_id"].To<string>();
            response.OKTMO = row["oktmo"].To<string>();
            response.ISC = row["isc"].To<string>();

            // The schema is chosen by the same version as the message, so a v1_0_1 response is
            // never checked against the v1_0_0 schema.
            string xsd = version.ByVersion(() => StoveHeating_v1_0_0.XSD, () => StoveHeating_v1_0_1.XSD);
            return await Task.FromResult(new XmlValidate((XML.XML.Xml)response, xsd));
        }

        private static TAddress GetAddress<TAddress, TRegion, TElement>(DataRow row)
            where TAddress : BaseAddressType<TRegion, TElement>, new()
            where TRegion : BaseAddressRegionType, new()
            where TElement : BaseAddressElementType, new()
        {
            // The region is always created from its three adr_region_* columns. District, city,
            // populated locality and street may each come back null, and the house, building and
            // apartment numbers are copied as they are.
            return new TAddress
            {
                Region = new TRegion
                {
                    Code = row["adr_region_code"].To<string>(),
                    Type = row["adr_region_type"].To<string>(),
                    Name = row["adr_region_name"].To<string>()
                },
                District = GetAddressElement<TElement>(row, "district"),
                City = GetAddressElement<TElement>(row, "city"),
                PopulatedLocality = GetAddressElement<TElement>(row, "npunkt"),
                Street = GetAddressElement<TElement>(row, "street"),
                HouseNumber = row["adr_house_num"].To<string>(),
                BuildingNumber = row["adr_building_num"].To<string>(),
                ApartmentNumber = row["adr_apartment_num"].To<string>()
            };
        }

        /// <summary>
        /// The element of the address; null when its name is not given.
        /// </summary>
        private static TElement GetAddressElement<TElement>(DataRow row, string element)
            where TElement : BaseAddressElementType, new()
        {
            object name = row[$"adr_{element}_name"];
            // Column names are built from the element key: for "street" the name comes from
            // adr_street_name and the type from adr_street_type. When IsNullOrDBNullOrEmpty
            // reports the name value, the element is null and its type column is never read.
            return name.IsNullOrDBNullOrEmpty() ? null : new TElement { Type = row[$"adr_{element}_type"].To<string>(), Name = name.To<string>() };
        }
    }
}
