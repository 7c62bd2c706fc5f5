/*
 * Classes that XmlSerializer uses to read and write the address and location parts of property
 * extracts, each property bound to the element name in its attribute. An address nests several
 * levels deep: a location wrapper holds AddressMain, whose address_fias element is an Address.
 * Address splits into settlement levels (AddressCity) and levels from the street down
 * (DetailedLevel), and each level is a small class holding a type and a name. The two interfaces
 * let callers read the address type, or the type and name of any level, without knowing the
 * per-level element names. An absent element leaves its property null.
 */
using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    /// <summary>
    /// Addresses and locations of the extract schemas (missing from the generated set).
    /// </summary>
    public class TAddressAllV02
    {
        /// <summary>
        /// Four wrappers implement this: AddressLocationBuild, AddressLocationConstruction,
        /// AddressOksLocation and AddressLocationLand. The room and car parking wrappers carry no
        /// address_type of their own and reach one only through their nested AddressOksLocation.
        /// </summary>
        public interface IAddressType
        {
            TDictV02.Dict AddressType { get; }
        }

        /// <summary>
        /// One named part of an address (district, city, street, ...): its type and name.
        /// </summary>
        public interface IAddressPart
        {
            /// <summary>
            /// Each of the ten level classes meets these get-only members with settable
            /// auto-properties, though the element names differ per level (type_city, name_street
            /// and so on). Code can therefore walk AddressCity and DetailedLevel uniformly. Region
            /// is a dictionary entry, not a level class, so it falls outside this interface.
            /// </summary>
            string Type { get; }
            string Name { get; }
        }

        [Serializable]
        public class AddressLocationBuild : IAddressType
        {
            [XmlElement("address_type")]
            public TDictV02.Dict AddressType { get; set; }

            [XmlElement("address")]
            public AddressMain Address { get; set; }

            [XmlElement("location")]
            public LocationOks Location { get; set; }
        }

        [Serializable]
        public class AddressLocationConstruction : IAddressType
        {
            [XmlElement("address_type")]
            public TDictV02.Dict AddressType { get; set; }

            [XmlElement("address")]
            public AddressMain Address { get; set; }
        }

        [Serializable]
        public class AddressLocationCarParkingSpace
        {
            /// <summary>
            /// The outer address element holds an AddressOksLocation, whose own address element
            /// holds AddressMain, so the XML nests address inside address. For a room or parking
            /// space, the city name is reached as
            /// Address.Address.AddressFias.LevelSettlement.City.Name.
            /// </summary>
            [XmlElement("address")]
            public AddressOksLocation Address { get; set; }
        }

        [Serializable]
        public class AddressOksLocation : IAddressType
        {
            [XmlElement("address_type")]
            public TDictV02.Dict AddressType { get; set; }

            [XmlElement("address")]
            public AddressMain Address { get; set; }

            [XmlElement("location")]
            public LocationOks Location { get; set; }
        }

        [Serializable]
        public class AddressLocationPropertyComplex
        {
            [XmlElement("address")]
            public AddressMain Address { get; set; }

            [XmlElement("location")]
            public LocationOks Location { get; set; }
        }

        [Serializable]
        public class AddressLocationLand : IAddressType
        {
            [XmlElement("address_type")]
            public TDictV02.Dict AddressType { get; set; }

            [XmlElement("address")]
            public AddressMain Address { get; set; }

            /// <summary>
            /// Land places the object relative to a reference point instead of carrying a
            /// LocationOks description.
            /// </summary>
            [XmlElement("rel_position")]
            public LocationByARefPoint RelPosition { get; set; }
        }

        [Serializable]
        public class AddressLocationRoom
        {
            [XmlElement("room_number")]
            public string RoomNumber { get; set; }

            [XmlElement("address")]
            public AddressOksLocation Address { get; set; }
        }

        /// <summary>
        /// With no members, the element still deserializes to an instance, but none of its content
        /// is mapped or kept.
        /// </summary>
        [Serializable]
        public class AddressLocationText
        {
        }

        [Serializable]
        public class AddressMain
        {
            /// <summary>
            /// Each of the three children is read independently, and any of them can be null when
            /// its element is absent.
            /// </summary>
            [XmlElement("address_fias")]
            public Address AddressFias { get; set; }

            [XmlElement("note")]
            public string Note { get; set; }

            [XmlElement("readable_address")]
            public string ReadableAddress { get; set; }
        }

        [Serializable]
        public class Address
        {
            /// <summary>
            /// Settlement levels above the street live in LevelSettlement, and the street and
            /// everything below it live in DetailedLevel. A full address is read by visiting both.
            /// </summary>
            [XmlElement("level_settlement")]
            public AddressCity LevelSettlement { get; set; }

            [XmlElement("detailed_level")]
            public DetailedLevel DetailedLevel { get; set; }
        }

        [Serializable]
        public class AddressCity
        {
            [XmlElement("region")]
            public TDictV02.Dict Region { get; set; }

            [XmlElement("district")]
            public District District { get; set; }

            [XmlElement("city")]
            public City City { get; set; }

            [XmlElement("urban_district")]
            public UrbanDistrict UrbanDistrict { get; set; }

            [XmlElement("soviet_village")]
            public SovietVillage SovietVillage { get; set; }

            [XmlElement("locality")]
            public Locality Locality { get; set; }
        }

        [Serializable]
        public class DetailedLevel
        {
            [XmlElement("street")]
            public Street Street { get; set; }

            [XmlElement("level1")]
            public Level1 Level1 { get; set; }

            [XmlElement("level2")]
            public Level2 Level2 { get; set; }

            [XmlElement("level3")]
            public Level3 Level3 { get; set; }

            [XmlElement("apartment")]
            public Apartment Apartment { get; set; }

            /// <summary>
            /// Other is plain text with no type and name pair, so unlike the levels around it, it
            /// is not an IAddressPart.
            /// </summary>
            [XmlElement("other")]
            public string Other { get; set; }
        }

        [Serializable]
        public class District : IAddressPart
        {
            [XmlElement("type_district")]
            public string Type { get; set; }

            [XmlElement("name_district")]
            public string Name { get; set; }
        }

        [Serializable]
        public class City : IAddressPart
        {
            [XmlElement("type_city")]
            public string Type { get; set; }

            [XmlElement("name_city")]
            public string Name { get; set; }
        }

        [Serializable]
        public class UrbanDistrict : IAddressPart
        {
            [XmlElement("type_urban_district")]
            public string Type { get; set; }

            [XmlElement("name_urban_district")]
            public string Name { get; set; }
        }

        [Serializable]
        public class SovietVillage : IAddressPart
        {
            [XmlElement("type_soviet_village")]
            public string Type { get; set; }

            [XmlElement("name_soviet_village")]
            public string Name { get; set; }
        }

        [Serializable]
        public class Locality : IAddressPart
        {
            [XmlElement("type_locality")]
            public string Type { get; set; }

            [XmlElement("name_locality")]
            public string Name { get; set; }
        }

        [Serializable]
        public class Street : IAddressPart
        {
            [XmlElement("type_street")]
            public string Type { get; set; }

            [XmlElement("name_street")]
            public string Name { get; set; }
        }

        [Serializable]
        public class Level1 : IAddressPart
        {
            [XmlElement("type_level1")]
            public string Type { get; set; }

            [XmlElement("name_level1")]
            public string Name { get; set; }
        }

        [Serializable]
        public class Level2 : IAddressPart
        {
            [XmlElement("type_level2")]
            public string Type { get; set; }

            [XmlElement("name_level2")]
            public string Name { get; set; }
        }

        [Serializable]
        public class Level3 : IAddressPart
        {
            [XmlElement("type_level3")]
            public string Type { get; set; }

            [XmlElement("name_level3")]
            public string Name { get; set; }
        }

        [Serializable]
        public class Apartment : IAddressPart
        {
            [XmlElement("type_apartment")]
            public string Type { get; set; }

            [XmlElement("name_apartment")]
            public string Name { get; set; }
        }

        [Serializable]
        public class LocationOks
        {
            [XmlElement("position_description")]
            public string PositionDescription { get; set; }
        }

        [Serializable]
        public class LocationByARefPoint
        {
            [XmlElement("ref_point_name")]
            public string RefPointName { get; set; }

            [XmlElement("location_description")]
            public string LocationDescription { get; set; }
        }
    }
}
