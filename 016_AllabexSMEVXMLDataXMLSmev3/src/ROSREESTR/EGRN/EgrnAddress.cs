/*
 * Declares interfaces, nested in EgrnAddress, that describe an address element, an address with
 * its registry codes, a house and an apartment. Callers can read any schema version's address
 * through them. Every value sits beside a read-only ...Specified flag, which matches the
 * XmlSerializer convention for deciding whether an element is written.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    /// <summary>
    /// Version-neutral contracts of the address types that the statement schema versions share.
    /// </summary>
    public class EgrnAddress
    {
        #region Интерфейсы

        public interface IAddressElement
        {
            string Code { get; set; }
            bool CodeSpecified { get; }
            string Type { get; set; }
            bool TypeSpecified { get; }
            string Name { get; set; }
            bool NameSpecified { get; }
        }

        public interface IAddress
        {
            string Fias { get; set; }
            bool FiasSpecified { get; }
            string OKATO { get; set; }
            bool OKATOSpecified { get; }
            string OKTMO { get; set; }
            bool OKTMOSpecified { get; }
            string KLADR { get; set; }
            bool KLADRSpecified { get; }
            string PostalCode { get; set; }
            bool PostalCodeSpecified { get; }
        }

        /// <summary>
        /// TDHouse is the version's own house-type enum. The struct constraint lets Type be
        /// nullable, so a missing type is null rather than the enum's first member.
        /// </summary>
        public interface IHouse<TDHouse> where TDHouse : struct
        {
            TDHouse? Type { get; set; }
            bool TypeSpecified { get; }
            string Value { get; set; }
            bool ValueSpecified { get; }
        }

        public interface IApartment<TDApartment> where TDApartment : struct
        {
            TDApartment? Type { get; set; }
            bool TypeSpecified { get; }
            string Name { get; set; }
            bool NameSpecified { get; }
        }

        #endregion //Интерфейсы
    }
}
